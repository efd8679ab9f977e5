/// <summary>
/// Task quality grades, numbered from 1 (White) to 5 (Orange).
/// </summary>
public enum TaskQuality
{
    White = 1,
    Blue = 2,
    Green = 3,
    Purple = 4,
    Orange = 5,
}
