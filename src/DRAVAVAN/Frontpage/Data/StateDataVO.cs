/*
 * Small value object for a state entry (full name, short name, country). It writes and reads the
 * same three keys, so an instance written by SerializeProperties reads back through
 * DeserializeProperties unchanged.
 */
namespace DRAVAVAN.Frontpage.Data
{
    public class StateDataVO : Altetia.Data.KAbstractDataVO
    {
        public string StateName;
        public string StateShortName;
        public string Country;

        public StateDataVO() : base()
        {
            this.OptInSerialization();
        }

        //************** Serialization/Deserialization **************

        public override void SerializeProperties()
        {
            // These key names must stay identical to those in DeserializeProperties. UserDataVO
            // stores its lottery state through this pair.
            this.Serialization.SerializeElement("name", StateName);
            this.Serialization.SerializeElement("shortName", StateShortName);
            this.Serialization.SerializeElement("country", Country);
        }

        public override void DeserializeProperties()
        {
            StateName = this.Serialization.DeserializeElement<string>("name");
            StateShortName = this.Serialization.DeserializeElement<string>("shortName");
            Country = this.Serialization.DeserializeElement<string>("country");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
