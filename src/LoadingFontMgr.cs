/*
 * Reloads the two loading-screen Text fonts from the "ui/font" bundle, using the names of the
 * fonts they started with. Awake records those names, so ReplaceFont must run after Awake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// <!-- begin_developer_doc -->
/// 管理Loading界面字体为平台界面字体
/// <!-- end_developer_doc -->
/// </summary>
[DefaultExecutionOrder(int.MinValue)]
public class LoadingFontMgr : MonoBehaviour
{
    /// <summary>
    /// <!-- begin_developer_doc -->
    /// 所有需要替换语言字体的文本组件
    /// <!-- end_developer_doc -->
    /// </summary>
    public Text LoadingText;

    public Text LoadingTipText;

    private string _loadingTextFontName;

    private string _loadingTipTextFontName;

    private void Awake()
    {
        _loadingTextFontName = LoadingText.font.name;
        _loadingTipTextFontName = LoadingTipText.font.name;
    }

    public void ReplaceFont()
    {
        LoadFont(LoadingText, _loadingTextFontName);
        LoadFont(LoadingTipText, _loadingTipTextFontName);
    }

    private static void LoadFont(Text textComponent, string fontName)
    {
        var font = Loader.FontLoader(fontName);
        if (font != null)
        {
            // A missing font leaves the component's current font in place and only logs the name.
            textComponent.font = font;
        }
        else
        {
            Debug.LogError(fontName + " is  null");
        }
    }
}
