using System;

namespace FyberPlugin
{

    /// <summary>UserConnection</summary>
    /// <remarks>The connection type of the user</remarks>
    public enum UserConnection {
        /// <summary>The user is connected through WiFi</summary>
        wifi,
        /// <summary>The user is connected through 3G</summary>
        three_g
    }


    /// <summary>UserEducation</summary>
    /// <remarks>The education level of the user</remarks>
    public enum UserEducation {
        /// <summary>Other</summary>
        other,
        /// <summary>None</summary>
        none,
        /// <summary>High school</summary>
        high_school,
        /// <summary>In college</summary>
        in_college,
        /// <summary>Some college</summary>
        some_college,
        /// <summary>Associates</summary>
        associates,
        /// <summary>Bachelor's degree</summary>
        bachelors,
        /// <summary>Master's degree</summary>
        masters,
        /// <summary>Doctorate</summary>
        doctorate
    }


    /// <summary>UserEthnicity</summary>
    /// <remarks>The ethnicity of the user</remarks>
    public enum UserEthnicity {
        /// <summary>Asian</summary>
        asian,
        /// <summary>Black</summary>
        black,
        /// <summary>Hispanic</summary>
        hispanic,
        /// <summary>Indian</summary>
        indian,
        /// <summary>Middle Eastern</summary>
        middle_eastern,
        /// <summary>Native American</summary>
        native_american,
        /// <summary>Pacific Islander</summary>
        pacific_islander,
        /// <summary>White</summary>
        white,
        /// <summary>Other</summary>
        other
    }


    /// <summary>UserGender</summary>
    /// <remarks>The gender of the user</remarks>
    public enum UserGender {
        /// <summary>Male</summary>
        male,
        /// <summary>Female</summary>
        female,
        /// <summary>Other</summary>
        other
    }


    /// <summary>UserMaritalStatus</summary>
    /// <remarks>The marital status of the user</remarks>
    public enum UserMaritalStatus {
        /// <summary>Single</summary>
        single,
        /// <summary>Relationship</summary>
        relationship,
        /// <summary>Married</summary>
        married,
        /// <summary>Divorced</summary>
        divorced,
        /// <summary>Engaged</summary>
        engaged
    }


    /// <summary>UserSexualOrientation</summary>
    /// <remarks>The sexual orientation of the user</remarks>
    public enum UserSexualOrientation {
        /// <summary>Straight</summary>
        straight,
        /// <summary>Bisexual</summary>
        bisexual,
        /// <summary>Gay</summary>
        gay,
        /// <summary>Unknown</summary>
        unknown
    }

}
