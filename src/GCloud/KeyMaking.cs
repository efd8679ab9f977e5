/*
 * Numbers five key-making kinds 0 to 4, with None as 0.
 */
namespace GCloud
{
    /**
     *	int联合体中key出成功类型
     */
    public enum KeyMaking
    {
        None = 0,
        Auth = 1,
        Server = 2,
        RawDH = 3,
        EncDH = 4,
    }
}
