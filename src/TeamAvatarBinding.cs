/*
 * Text binding that draws a team avatar from a four-character code on two images. It picks sprites
 * named Team_B_ and Team_F_ plus a two-character index, from either the runtime texture packer or
 * the regular sprite loader.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

public class TeamAvatarBinding : TextBinding
{
    public Image Team_B;
    public Image Team_F;
    public bool UseRuntimeTexturePacker;

    public bool MakePixelPerfect = true;
    public Vector2 Scale = Vector2.one;

    protected override void ApplyNewValue(string newValue)
    {
        // Nothing changes unless both images are assigned and the value is non-empty. If either
        // sprite fails to load, both images keep their old sprites.
        if (Team_B != null && Team_F && !string.IsNullOrEmpty(newValue))
        {
            string index_b;
            string index_f;
            // With these out arguments, the first two characters select the Team_B sprite and the
            // last two select the Team_F sprite: "0312" gives Team_B_03 and Team_F_12.
            ParseAvatar(newValue, out index_f, out index_b);
            Sprite sprite_b;
            Sprite sprite_f;
            if (UseRuntimeTexturePacker)
            {
                sprite_b = Loader.RuntimeSpriteLoader("Team_B_" + index_b);
                sprite_f = Loader.RuntimeSpriteLoader("Team_F_" + index_f);
            }
            else
            {
                sprite_b = Loader.SpriteLoader("Team_B_" + index_b);
                sprite_f = Loader.SpriteLoader("Team_F_" + index_f);
            }
            if (sprite_b != null && sprite_f != null)
            {
                Team_B.sprite = sprite_b;
                Team_F.sprite = sprite_f;
                if (MakePixelPerfect && Team_B.type == Image.Type.Simple)
                    UGUIImageBinding.SetNativeSize(Team_B, Scale);
                if (MakePixelPerfect && Team_F.type == Image.Type.Simple)
                    UGUIImageBinding.SetNativeSize(Team_F, Scale);
            }
        }
    }

    public static void ParseAvatar(string value, out string badgeIndex, out string flagIndex)
    {
        // Any value that is not exactly four characters falls back to index "01" for both parts.
        if (value.Length == 4)
        {
            flagIndex = value.Substring(0, 2);
            badgeIndex = value.Substring(2, 2);
        }
        else
        {
            flagIndex = "01";
            badgeIndex = "01";
        }
    }

    /// <summary>
    /// Play-mode inspector action that resizes each Simple image with the new scale, whether or not
    /// MakePixelPerfect is set.
    /// </summary>
    [InspectorButton(InspectorDiplayMode.PlayModeOnly)]
    public void UpdateScale(float scale)
    {
        Scale = Vector2.one * scale;
        if (Team_B != null && Team_B.type == Image.Type.Simple)
            UGUIImageBinding.SetNativeSize(Team_B, Scale);
        if (Team_F != null && Team_F.type == Image.Type.Simple)
            UGUIImageBinding.SetNativeSize(Team_F, Scale);
    }
}
