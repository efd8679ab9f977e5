public enum TCPResult
{
    Ok = 0,
    PLACE_INVALID = 1,
    PARAMETER_ERROR = 2,
    USER_UNKNOWN = 3,
    KEY_INVALID = 4,
    NOT_REACH = 5,
    EXCEED_LIMIT = 6,
    RELATION_ERROR = 7,
}
