/*
 * Chooses whether the Twofish transform encrypts or decrypts. Encrypt is the default.
 */
namespace LibMcr
{
	internal enum TwofishManagedTransformMode
	{
		Encrypt,
		Decrypt
	}
}
