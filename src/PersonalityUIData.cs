/// <summary>
/// Holds the widgets of one personality entry; the constructor stores only the root object, and the
/// other fields start null until they are set.
/// </summary>
public class PersonalityUIData
{
    public UnityEngine.GameObject PersonalityObj;

    public UISprite SelectSpr;

    public UISprite IconSpr;

    public UISprite UpdateIconSpr;

    public UILabel NameLbl;

    public UILabel PropertyValueLbl;

    public UIEventListener PersonalityListener;

    public UnityEngine.GameObject MainEffect;

    public PersonalityUIData(UnityEngine.GameObject vObj)
    {
        this.PersonalityObj = vObj;
    }
}
