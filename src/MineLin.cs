using System.Text;

/// <summary>
/// Joins its parts into one string, as the chat lines are built.
/// </summary>
public static class MineLin
{
    public static string GetString(params object[] parts)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < parts.Length; i++)
        {
            sb.Append(parts[i]);
        }
        return sb.ToString();
    }
}
