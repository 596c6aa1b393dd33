/*
 * Persists a value object to one file as encrypted UTF-8 text. Save gets the payload from
 * PrepareLocalDataForSave, encrypts it with the key built from the constructor's key string, and
 * writes the file. Load reverses this and hands the decrypted text to ReceiveLocalDataFromLoad.
 * Each operation reports success as a bool, and the file errors it catches are logged rather than
 * thrown.
 */
namespace Altetia.Data.Util {
	using Altetia.Core;
	using UnityEngine;
	using Altetia.Security.Crypto;
	using System.IO;
	using System.Text;
	
	public class VOLocalStorageUtil:KAbstractDisposable {

		private KAbstractDataVO m_DataVO;
		private byte[] m_HashKey;
		private string m_FilePath;

		public VOLocalStorageUtil( KAbstractDataVO _vo, string _aesHashKey, string _filePath ):base() {
			m_DataVO = _vo;
			m_HashKey = AESHasher.GetHashKey( _aesHashKey );
			m_FilePath = _filePath;
		}

		public bool Load() {
			if( !File.Exists( m_FilePath ) ) {
				Debug.LogWarning( "[LOCAL STORAGE] - Tried to load file with path "+m_FilePath+" but it doesn't exist!");
				return false;
			}
			string szPayload = string.Empty;
			try {
				byte[] bData = File.ReadAllBytes( m_FilePath );
				// An empty file leaves the payload empty, so the next line returns false without
				// calling the object.
				if( bData.Length > 0 ) {
					szPayload = Encoding.UTF8.GetString( AESHasher.Decrypt( m_HashKey, bData ) );
				}
				return string.IsNullOrEmpty( szPayload ) ? false : m_DataVO.ReceiveLocalDataFromLoad( szPayload );
			}
			catch(System.Exception exception) {
				// Only the payload length is logged, since the payload may hold the decrypted text.
				Debug.LogError( "[LOCAL STORAGE] - Loading local storage with file path "+m_FilePath+" payload length: "+szPayload.Length+" errored with exception: "+exception.ToString() );
				return false;
			}
		}


		public bool Save() {
			string szData = m_DataVO.PrepareLocalDataForSave();
			// Payload preparation and encryption run outside the try block, so their exceptions
			// reach the caller; only write failures are caught and turned into false.
			byte[] bData = AESHasher.Encrypt( m_HashKey, Encoding.UTF8.GetBytes( szData ) );
			try {
				File.WriteAllBytes( m_FilePath, bData );
				return true;
			}
			catch(System.Exception exception) {
				Debug.LogError( "[LOCAL STORAGE] - Saving local storage with file path "+m_FilePath+" errored with exception: "+exception.ToString() );
				return false;
			}
		}
		
		
		public bool Delete() {
			if( !File.Exists( m_FilePath ) ) {
				Debug.LogWarning( "[LOCAL STORAGE] - Tried to delete file with path "+m_FilePath+" but it doesn't exist!");
				return false;
			}			
			try {
				File.Delete( m_FilePath );
				return true;
			}
			catch(System.Exception exception) {
				Debug.LogError( "[LOCAL STORAGE] - Deleting local storage with file path "+m_FilePath+" errored with exception: "+exception.ToString() );
				return false;
			}
		}

		protected override void DisposeSelf () 
		{
			m_DataVO = null;
			m_HashKey = null;
			base.DisposeSelf();
		}
	}
}
