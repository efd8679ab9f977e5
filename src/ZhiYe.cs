public enum ZhiYe
{
    Wizard = 3,
}
