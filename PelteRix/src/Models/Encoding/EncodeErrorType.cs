/*
 * Encoding outcomes: None means no error, and each other member names a specific failure, such as
 * a partial write.
 */
namespace PelteRix.Models.Encoding
{
    public enum EncodeErrorType
    {
        None,
        ReaderNotConnected,
        NextTagIdFetchFailed,
        InsufficientPower,
        NoResponse,
        Timeout,
        WriteFailed,
        DatabaseUpdateFailed,
        PartialWrite
    }
}
