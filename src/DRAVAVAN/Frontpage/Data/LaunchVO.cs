using UnityEngine;
using Altetia.EventDispatch;
using Altetia.AssetManagement;

namespace DRAVAVAN.Frontpage.Data
{
    /// <summary>
    /// Launch manifest settings such as version gates, encryption flags and the bundle location.
    /// </summary>
    public class LaunchVO : Altetia.Data.KAbstractDataVO
    {
        //mapping web server manifest to here

        public string MinAppVersion;
        public string RecAppVersion;
        public AggregateLibraryManifestVO AggregateLibraryManifest;

        /// <summary>
        /// The bundle host URL. This host URL token use the devion notation to describe the build version of the app for which 
        /// the ExternalBundleHostURL applies
        /// </summary>
        public string ExternalBundleHostURL;
        public bool RESTRequestEncryption;
        public bool RESTResponseEncryption;

        public LaunchVO()
        {
            OptInSerialization();
        }

        public override void DeserializeProperties()
        {
            // The version gates are read from Android-specific keys.
            this.MinAppVersion = this.Serialization.DeserializeElement<string>("MinAppVersionAndroid");
            this.RecAppVersion = this.Serialization.DeserializeElement<string>("RecAppVersionAndroid");
            // These flags say whether REST request and response bodies are encrypted.
            this.RESTRequestEncryption = this.Serialization.DeserializeElement<bool>("request.encryption");
            this.RESTResponseEncryption = this.Serialization.DeserializeElement<bool>("response.encryption");
	
            // These keys carry a fixed "_0.0" suffix. Only the entries under that exact suffix are
            // read.
            this.AggregateLibraryManifest = Serialization.DeserializeElementVO<AggregateLibraryManifestVO>("AggregateLibraryManifest_0.0"); 
            this.ExternalBundleHostURL = Serialization.DeserializeElement<string>("ExternalBundleHostURL_0.0");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
