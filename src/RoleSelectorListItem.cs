using UnityEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// One slot of the role selection list: the role it shows, its name, level and occupation labels,
/// its face (greyed while the role waits for deletion) and the selection frame.
/// </summary>
public class RoleSelectorListItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public TextBlock TextBlockOccupation;
    public UISprite zhiyeBak;
    public UITexture FaceImage;
    public GameObject SelectedFrame;
    public GameObject CreateHint;

    public int RoleID = -1;
    public int Sex;
    public Occupation Occupation = Occupation.None;
    public int ZhuanZhiLv;
    public int FightNum;
    /// <summary>
    /// Seconds until the role is deleted; -1 when it is not waiting for deletion.
    /// </summary>
    public long DeleteDeltaTicks = -1;

    private string m_Name = string.Empty;
    private bool m_HintToCreate;
    private bool m_Selected;

    public bool HintToCreate
    {
        get { return m_HintToCreate; }
        set
        {
            m_HintToCreate = value;
            if (CreateHint != null)
            {
                CreateHint.SetActive(value);
            }
        }
    }

    public bool ItemSelected
    {
        get { return m_Selected; }
        set
        {
            m_Selected = value;
            if (SelectedFrame != null)
            {
                SelectedFrame.SetActive(value);
            }
        }
    }

    public Shader FaceImageShader
    {
        get { return FaceImage != null ? FaceImage.shader : null; }
        set
        {
            if (FaceImage != null)
            {
                FaceImage.shader = value;
            }
        }
    }

    public void SetNameStr(string name)
    {
        m_Name = name ?? string.Empty;
        if (NameLabel != null)
        {
            NameLabel.text = m_Name;
        }
    }

    public string GetNameStr()
    {
        return m_Name;
    }

    public void SetLevelStr(string level)
    {
        if (LevelLabel != null)
        {
            LevelLabel.text = level;
        }
    }

    /// <summary>
    /// The time left before deletion as h:mm:ss, or empty when the role is not waiting for deletion.
    /// </summary>
    public string GetTimeStr()
    {
        if (DeleteDeltaTicks < 0)
        {
            return string.Empty;
        }
        long secs = DeleteDeltaTicks;
        return string.Format("{0}:{1:00}:{2:00}", secs / 3600, secs / 60 % 60, secs % 60);
    }
}
