/*
 * Base class for value objects that can opt in to three helpers: property-change binding,
 * dictionary and JSON serialization, and encrypted file storage. Each helper exists only after its
 * protected OptIn method runs, usually from a subclass constructor. Until then, the matching
 * property returns null. The helpers call back into the virtual hooks here, which subclasses
 * override to write, read, load or save their own fields.
 */
namespace Altetia.Data
{
	using Altetia.Core;
	using Altetia.Data.Util;

	public abstract class KAbstractDataVO : KAbstractDisposable
	{
		protected KAbstractDataVO() : base()
		{
		}

		#region PROPERTIES

		public VOBindingUtil Bindings
		{
			get { return m_Bindings; }
		}
		
		public VOSerializationUtil Serialization
		{
			get { return m_Serialization; }
		}
		
		public VOLocalStorageUtil LocalStorage
		{
			get { return m_LocalStorage; }
		}

		#endregion

		#region PUBLIC METHODS

		protected void OptInBinding()
		{
			m_Bindings = new VOBindingUtil(this);
		}
		
		protected void OptInSerialization()
		{
			m_Serialization = new VOSerializationUtil(this);
		}
		
		protected void OptInLocalStorage( string _aesHashKey, string _filePath )
		{
			m_LocalStorage = new VOLocalStorageUtil(this, _aesHashKey, _filePath );
		}
		
		public virtual void SerializeProperties()
		{
		}
		
		public virtual void DeserializeProperties()
		{
		}
		
		public virtual bool ReceiveLocalDataFromLoad( string _localDataPayload )
		{
			return true;
		}
		
		public virtual string PrepareLocalDataForSave()
		{
			return string.Empty;
		}
		#endregion


		/// <summary>
		/// Disposes only the helpers that were created, then lets the base class finish its own
		/// teardown.
		/// </summary>
		protected override void DisposeSelf() 
		{
			// IDisposable
			if( m_Bindings != null ) 
			{
				m_Bindings.Dispose();
			}
			
			if( m_Serialization != null )
			{
				m_Serialization.Dispose();
			}

			if( m_LocalStorage != null )
			{
				m_LocalStorage.Dispose();
			}

			base.DisposeSelf();
		}

		#region PRIVATE PROPERTIES
		private VOBindingUtil m_Bindings;
		private VOSerializationUtil m_Serialization;
		private VOLocalStorageUtil m_LocalStorage;
		#endregion
	}
}
