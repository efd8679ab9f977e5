public enum ZhanMengLingDiNpcType
{
    LingDiNpc = 1,
}
