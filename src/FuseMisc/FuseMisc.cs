/*
 * Declares Fuse SDK enumerations with explicit values, so each number stays fixed even if members
 * are reordered.
 */
namespace FuseMisc
{
    public enum AccountType
    {
        NONE = 0,
        GAMECENTER = 1,
        FACEBOOK = 2,
        TWITTER = 3,
        OPENFEINT = 4,
        USER = 5,
        EMAIL = 6,
        DEVICE_ID = 7,
        GOOGLE_PLAY = 8
    }
    /// <summary>
    /// The test screen logs these values by name through ToString.
    /// </summary>
    public enum FuseError
    {
        NONE = 0,
        NOT_CONNECTED = 1,
        REQUEST_FAILED = 2,
        SERVER_ERROR = 3,
        BAD_DATA = 4,
        SESSION_FAILURE = 5,
        INVALID_REQUEST = 6,
        UNDEFINED = 7
    }
    public enum Gender
    {
        UNKNOWN = 0,
        MALE = 1,
        FEMALE = 2,
        UNDECIDED = 3,
        WITHHELD = 4
    }
    public enum IAPState
    {
        PURCHASED = 0,
        CANCELED = 1,
        REFUNDED = 2
    }
}
