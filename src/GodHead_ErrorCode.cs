public enum GodHead_ErrorCode
{
}
