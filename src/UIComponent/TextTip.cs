/*
 * Shows text tips and reward text animations under this UI object. It exposes the first enabled
 * instance through the static Inst. Create lazily instantiates the tip prefab named by Path,
 * rebuilds its TextTipData tweens and replays them with new text. CreateRewardTip spawns an
 * independent animated text at a world position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using XLua;
namespace UIComponent
{
    /// <summary>
    /// 显示文字提示
    /// </summary>
    public class TextTip : UIRectTransform
    {
        [SerializeField]
        [InspectorReadOnly]
        protected GameObject m_AnimatedObject;
        public static  TextTip Inst;
        public virtual string Path { get { return "TipsPrefab"; } }
        /// <summary>
        /// Overridden to zero here, unlike the base rect center.
        /// </summary>
        public override Vector2 RectCenter
        {
            get
            {
                return Vector2.zero;
            }
        }
        public GameObject AnimatedObject
        {
            get
            {
                if (m_AnimatedObject == null)
                {
                    // Built once, on first access, from the prefab at Path. It gets a height of
                    // 150, and its width comes from the anchors.
                    m_AnimatedObject = Instantiate(Loader.UIPrefabLoader(Path), transform);
                    m_AnimatedObject.transform.localScale = Vector3.one;
                    m_AnimatedObject.transform.rotation = Quaternion.identity;
                    m_AnimatedObject.transform.localPosition = Vector3.zero;
                    m_AnimatedObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 150);
                    
                }
                return m_AnimatedObject;
            }
        }

        public TextTipData textTipDatat
        {
            // Looks up the component on every access and returns null if the prefab lacks it.
            get { return AnimatedObject.GetComponent<TextTipData>(); }
        }
        
        public void Create (string txt)
        {
            textTipDatat.Create();
            textTipDatat.Restart(txt);
        }


        public RectTransform AnimatedObjectRect
        {
            get
            {
                return this.AnimatedObject.transform as RectTransform;
            }
        }
        protected override void Awake()
        {
            base.Awake();
            if(Inst == null)
                Inst = this;
        }
        protected override void OnEnable()
        {             
            base.OnEnable();
            if (Inst == null)
                Inst = this;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Disabling any TextTip clears Inst, even if Inst is another instance.
            Inst = null;
        }
        /// <summary>
        /// 没个基地创建一个飘字，基地销毁动画也会销毁
        /// </summary>
        /// <param name="txt">文本内容</param>
        /// <param name="startPos">飘字开始位置</param>
        public void CreateRewardTip(string txt, Vector3 startPos)
        {
            // Each call creates a new object. It is cleaned up only if its MultiTweenManager has
            // autoDestroy set.
            Transform textTransform = Instantiate(Loader.UIPrefabLoader("RewardAnimText")).transform;
            textTransform.name = "RewardText";
            textTransform.SetParent(transform);
            textTransform.localScale = Vector3.one;
            textTransform.rotation = Quaternion.identity;
            // The world position is applied after parenting, so the tip starts exactly at
            // startPos.
            textTransform.position = startPos;
            textTransform.GetComponent<Text>().text = txt;
            var multiTweenManager = textTransform.GetComponent<MultiTweenManager>();
            if (multiTweenManager != null)
            {
                multiTweenManager.Play();
            }
        }

        #region 调试代码
        public bool debug;
        [InspectorButton(InspectorDiplayMode.Play, "调试文字动画")]
        private void DebugRewardTextAnim()
        {
            if (!debug)
            {
                Debug.Log("请勾选debug!");
                return;
            }
            // The first press adds a gold icon at the center. The second destroys it along with
            // the first child named RewardText and turns debug off.
            flag = !flag;
            if (flag)
            {
                imgGo = new GameObject();
                var img = imgGo.AddComponent<Image>();
                img.sprite = Loader.SpriteLoader("Icon_Gold");
                img.SetNativeSize();
                imgGo.transform.SetParent(transform);
                imgGo.transform.localScale = Vector3.one;
                imgGo.transform.localRotation = Quaternion.identity;
                imgGo.transform.localPosition = Vector3.zero;
            }
            else
            {
                DestroyImmediate(imgGo);
                var rewardTxt = transform.Find("RewardText");
                if (rewardTxt != null)
                {
                    DestroyImmediate(rewardTxt.gameObject);
                }
                debug = false;
            }
        }
        private bool flag;
        private GameObject imgGo;
        // Update is called once per frame
        void Update()
        {
            if (debug)
            {
                if (imgGo != null)
                {
                    // While the debug icon exists, pressing R spawns "+100" at its position.
                    if (Input.GetKeyDown(KeyCode.R))
                    {
                        CreateRewardTip("+100", imgGo.transform.position);
                    }
                }
            }
        }
        #endregion
    }
}
