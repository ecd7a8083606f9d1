/*
 * Lists the supported languages as bound items, marks the current one as selected and centers the
 * scroll view on it each time the page is brought in. Tapping a different language asks for
 * confirmation first; on OK it resets the time formatter, switches the language and reloads level
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings_LanguagePage : AbstractPage
{
    public ScrollRect ScrollRect;

    public UIBinding.Collection<LanguageItemModel> LanguageList { get { return _privateLanguageList; } }
    private readonly UIBinding.Collection<LanguageItemModel> _privateLanguageList = new UIBinding.Collection<LanguageItemModel>();

    public class LanguageItemModel : UIBinding.ItemContext
    {
        public string Language
        {
            get { return _privateLanguageProperty.GetValue(); }
            set { _privateLanguageProperty.SetValue(value); }
        }
        private readonly UIBinding.Property<string> _privateLanguageProperty = new UIBinding.Property<string>();


        public bool Selected
        {
            get { return _privateSelectedProperty.GetValue(); }
            set { _privateSelectedProperty.SetValue(value); }
        }
        private readonly UIBinding.BoolProperty _privateSelectedProperty = new UIBinding.BoolProperty();

        public SystemLanguage SystemLanguage;

        /// <summary>
        /// Tapping the language already in use does nothing.
        /// </summary>
        public override void Click()
        {
            if (SystemLanguage != MonoSingleton<LanguageManager>.Inst.CurrentLanguage)
            {
                DialogPage.Show("ChangeLanguageTitle", "ChangeLanguageMsg", "Cancel", null, "Ok", () => {
                    TimeFormatter.Reset();
                    MonoSingleton<LanguageManager>.Inst.SetLanguage(SystemLanguage);
                    LevelManager.LoadToLevel1();
                }, true);
            }
        }
    }


    /// <summary>
    /// Position of the current language in the order SupportedLanguages enumerates; it stays 0 if
    /// no entry matches.
    /// </summary>
    private int _centerIndex;

    public override void OnCreate()
    {
        int count = 0;

        foreach (var item in LanguageManager.SupportedLanguages)
        {
            LanguageItemModel lang = new LanguageItemModel
            {
                Language = item.Value,
                SystemLanguage = item.Key,
                Selected = MonoSingleton<LanguageManager>.Inst.CurrentLanguage == item.Key
            };

            if (lang.Selected)
            {
                _centerIndex = count;
            }

            count++;

            LanguageList.Add(lang);
        }

        // The centering helper gets the scroll rect only when one is assigned, but OnBringIn still
        // starts centering.
        if (ScrollRect != null)
        {
            ScrollViewCenter.ScrollRect = ScrollRect;
        }
    }


    public override void OnBringIn()
    {
        ((PopPage_SettingsPage)ParentPage).StandardModel.ReturnVisible = true;

        // Centering runs as a coroutine on every bring-in, so the selected language is brought
        // back into view each time.
        StartCoroutine(ScrollViewCenter.Center(_centerIndex));
    }
}
