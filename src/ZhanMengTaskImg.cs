public enum ZhanMengTaskImg
{
    ZMTASK_RED_NULL = 0,
    ZMTASK_RED = 1,
    ZMTASK_ORANGE = 2,
    ZMTASK_ORANGE_RED_EX = 3,
    ZMTASK_ORANGE_RED_EXED = 4,
}
