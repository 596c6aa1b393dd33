/*
 * Holds one gallery entry of a content node: a caption, a link and a default-image flag. These are
 * read after the base class has deserialized its own properties. ContentDataVO builds a list of
 * these entries from its "content" key.
 */
using Altetia;
using UnityEngine;
using Altetia.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Data
{
	public class ContentGalleryDataVO : KAbstractDataVO
	{
		 public string Caption;
		 public string Link;
		 public bool IsDefaultImage;

			#region Serialization
			public ContentGalleryDataVO()
				: base()
			{
				OptInSerialization();
			}

			public override void DeserializeProperties()
			{
				base.DeserializeProperties();

				Caption = Serialization.DeserializeElement<string>("caption");
				Link = Serialization.DeserializeElement<string>("link");
				IsDefaultImage = Serialization.DeserializeElement<bool>("isDefaultImage");
                
            }
            #endregion
        }
}
