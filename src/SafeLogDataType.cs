/// <summary>
/// Value kinds INT, FLOAT and STRING, numbered 0 to 2 by order.
/// </summary>
public enum SafeLogDataType
{
    INT,
    FLOAT,
    STRING
}
