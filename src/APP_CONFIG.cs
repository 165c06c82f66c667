using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Build settings: the server to use and the keys for local encryption.
/// </summary>
public static class APP_CONFIG
{
	public const string KEY_SERVER_TYPE	= "SERVER_TYPE";
	public const string KEY_SERVER_URL	= "SERVER_URL";

	// Read on every access, so a change made by DebugEnvironmentSelect (or the Player) applies
	// without a restart. An unset key means PRODUCT.
	public static DEFINE_APP.ACCESS.SERVER_TYPE SERVER_TYPE {
		get { return (DEFINE_APP.ACCESS.SERVER_TYPE)PlayerPrefs.GetInt(KEY_SERVER_TYPE, (int)DEFINE_APP.ACCESS.SERVER_TYPE.PRODUCT); }
	}

	// Base address for the CUSTOM server type; empty when not set.
	public static string CUSTOM_SERVER_URL {
		get { return PlayerPrefs.GetString(KEY_SERVER_URL, string.Empty); }
	}

	// Off: ThreadMonoManager runs each job at once on the caller, so runs on the simulated clock
	// repeat exactly and no worker thread outlives the program.
	public static bool IS_USE_THREAD = false;

	public static class SECURITY
	{
		// SQLCipher key of master.db, resource.db and system.db.
		public const string KEY_DB_DECRYPT_STR	= "bar-local-db-key-0001";

		// AES-256-CBC, PKCS7 padding; the same key and IV encrypt masters, resources and break data.
		public const string AES_KEY_STR	= "bar-aes-key-for-local-data-00001";	// 32 bytes
		public const string AES_IV_STR	= "bar-aes-iv-00001";					// 16 bytes

		private static RijndaelManaged _rijindaelManaged;
		public static RijndaelManaged RIJINDAEL_MANAGED {
			get {
				if (_rijindaelManaged == null) {
					var rm = new RijndaelManaged();
					rm.BlockSize	= 128;
					rm.KeySize		= 256;
					rm.Mode			= CipherMode.CBC;
					rm.Padding		= PaddingMode.PKCS7;
					rm.Key			= Encoding.UTF8.GetBytes(AES_KEY_STR);
					rm.IV			= Encoding.UTF8.GetBytes(AES_IV_STR);
					_rijindaelManaged = rm;
				}
				return _rijindaelManaged;
			}
		}
	}
}
