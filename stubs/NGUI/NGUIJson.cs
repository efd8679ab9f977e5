// Stands in for the UI widget library: fills an atlas's sprite list from a sprite sheet description in JSON ({"frames": {"name.png": {"frame": {x, y, w, h}}}}).
using System.Text.Json;

public static class NGUIJson
{
    public static void LoadSpriteData(UIAtlas atlas, string jsonData)
    {
        if (atlas == null || string.IsNullOrEmpty(jsonData)) return;
        using (JsonDocument doc = JsonDocument.Parse(jsonData))
        {
            JsonElement frames;
            if (!doc.RootElement.TryGetProperty("frames", out frames)) return;
            atlas.spriteList.Clear();
            foreach (JsonProperty p in frames.EnumerateObject())
            {
                JsonElement f = p.Value.GetProperty("frame");
                UISpriteData sd = new UISpriteData();
                sd.name = System.IO.Path.GetFileNameWithoutExtension(p.Name);
                sd.x = f.GetProperty("x").GetInt32();
                sd.y = f.GetProperty("y").GetInt32();
                sd.width = f.GetProperty("w").GetInt32();
                sd.height = f.GetProperty("h").GetInt32();
                atlas.spriteList.Add(sd);
            }
        }
    }
}
