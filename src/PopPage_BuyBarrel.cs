/*
 * Shows a popup for one barrel of the current tank and lets the player buy it or equip it.
 * OnCreate fetches the turret profile and barrel config that Refresh needs, so it must run before
 * OnBringIn. OnBringIn reads barrelId from Param, takes the current tank id, fills every bound
 * property through Refresh and subscribes Refresh to UserProfileUpdate so the page follows profile
 * changes. The tap handlers act on the values from the last Refresh and then hide the page.
 * OnDismiss unsubscribes and removes barrelId from Param.
 */
using Data;
using UnityEngine;
using XLua;

/// <summary>
/// The fields tankId, barrelId, cost, barrelCfg and turretProfile are shared state between the
/// lifecycle callbacks, Refresh and the tap handlers. They keep default values until OnCreate and
/// OnBringIn assign them.
/// </summary>
public class PopPage_BuyBarrel :AbstractPage
{
    /// <summary>
    /// The constructor does nothing, so turretProfile and barrelCfg stay null until OnCreate runs.
    /// </summary>
    public PopPage_BuyBarrel(){}
     #region Property
        /// <summary>
        /// Each property in this region forwards get and set to its binding object in the NonPublic
        /// Field region. Field initializers run before the constructor body, so those objects
        /// already exist when any property is used.
        /// </summary>
        public string Title
        {
            get
            {
                return _privateTitleProperty.GetValue();
            }
            set
            {
                _privateTitleProperty.SetValue(value);
            }
        }

        public string Icon
        {
            get
            {
                return _privateIconProperty.GetValue();
            }
            set
            {
                _privateIconProperty.SetValue(value);
            }
        }

        public string Damage
        {
            get
            {
                return _privateDamageProperty.GetValue();
            }
            set
            {
                _privateDamageProperty.SetValue(value);
            }
        }

        /// <summary>
        /// This is the signed change Refresh computes: barrel-included damage minus the damage
        /// computed with -1 in place of the barrel id.
        /// </summary>
        public float DamageDelta
        {
            get
            {
                return _privateDamageDeltaProperty.GetValue();
            }
            set
            {
                _privateDamageDeltaProperty.SetValue(value);
            }
        }

        /// <summary>
        /// This holds the same amount without its sign, so a view can show the size of the change
        /// while DamageDelta still carries its direction.
        /// </summary>
        public float DamageDeltaAbs
        {
            get
            {
                return _privateDamageDeltaAbsProperty.GetValue();
            }
            set
            {
                _privateDamageDeltaAbsProperty.SetValue(value);
            }
        }

        public string ROF
        {
            get
            {
                return _privateROFProperty.GetValue();
            }
            set
            {
                _privateROFProperty.SetValue(value);
            }
        }

        public float ROFDelta
        {
            get
            {
                return _privateROFDeltaProperty.GetValue();
            }
            set
            {
                _privateROFDeltaProperty.SetValue(value);
            }
        }

        public float ROFDeltaAbs
        {
            get
            {
                return _privateROFDeltaAbsProperty.GetValue();
            }
            set
            {
                _privateROFDeltaAbsProperty.SetValue(value);
            }
        }

        public string TPM
        {
            get
            {
                return _privateTPMProperty.GetValue();
            }
            set
            {
                _privateTPMProperty.SetValue(value);
            }
        }

        public float TPMDelta
        {
            get
            {
                return _privateTPMDeltaProperty.GetValue();
            }
            set
            {
                _privateTPMDeltaProperty.SetValue(value);
            }
        }

        public float TPMDeltaAbs
        {
            get
            {
                return _privateTPMDeltaAbsProperty.GetValue();
            }
            set
            {
                _privateTPMDeltaAbsProperty.SetValue(value);
            }
        }

        public string TD
        {
            get
            {
                return _privateTDProperty.GetValue();
            }
            set
            {
                _privateTDProperty.SetValue(value);
            }
        }

        public float TDDelta
        {
            get
            {
                return _privateTDDeltaProperty.GetValue();
            }
            set
            {
                _privateTDDeltaProperty.SetValue(value);
            }
        }

        public float TDDeltaAbs
        {
            get
            {
                return _privateTDDeltaAbsProperty.GetValue();
            }
            set
            {
                _privateTDDeltaAbsProperty.SetValue(value);
            }
        }

        public string CostIcon
        {
            get
            {
                return _privateCostIconProperty.GetValue();
            }
            set
            {
                _privateCostIconProperty.SetValue(value);
            }
        }

        public int CostValue
        {
            get
            {
                return _privateCostValueProperty.GetValue();
            }
            set
            {
                _privateCostValueProperty.SetValue(value);
            }
        }

        public bool IsOwn
        {
            get
            {
                return _privateIsOwnProperty.GetValue();
            }
            set
            {
                _privateIsOwnProperty.SetValue(value);
            }
        }

        public bool IsEquiped
        {
            get
            {
                return _privateIsEquipedProperty.GetValue();
            }
            set
            {
                _privateIsEquipedProperty.SetValue(value);
            }
        }

        /// <summary>
        /// This is a snapshot taken during the last Refresh. OnTapBuy decides on this stored flag
        /// and does not ask the wallet again.
        /// </summary>
        public bool MoneyEnough
        {
            get
            {
                return _privateMoneyEnoughProperty.GetValue();
            }
            set
            {
                _privateMoneyEnoughProperty.SetValue(value);
            }
        }
        #endregion
       


        #region NonPublic Field
        private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();
        private readonly UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string>();
        private readonly UIBinding.Property<string> _privateDamageProperty = new UIBinding.Property<string>();
        private readonly UIBinding.FloatProperty _privateDamageDeltaProperty = new UIBinding.FloatProperty();
        private readonly UIBinding.FloatProperty _privateDamageDeltaAbsProperty = new UIBinding.FloatProperty();
        private readonly UIBinding.Property<string> _privateROFProperty = new UIBinding.Property<string>();
        private readonly UIBinding.FloatProperty _privateROFDeltaProperty = new UIBinding.FloatProperty();
        private readonly UIBinding.FloatProperty _privateROFDeltaAbsProperty = new UIBinding.FloatProperty();
        private readonly UIBinding.Property<string> _privateTPMProperty = new UIBinding.Property<string>();
        private readonly UIBinding.FloatProperty _privateTPMDeltaProperty = new UIBinding.FloatProperty();
        private readonly UIBinding.FloatProperty _privateTPMDeltaAbsProperty = new UIBinding.FloatProperty();
        private readonly UIBinding.Property<string> _privateTDProperty = new UIBinding.Property<string>();
        private readonly UIBinding.FloatProperty _privateTDDeltaProperty = new UIBinding.FloatProperty();
        private readonly UIBinding.FloatProperty _privateTDDeltaAbsProperty = new UIBinding.FloatProperty();
        private readonly UIBinding.Property<string> _privateCostIconProperty = new UIBinding.Property<string>();
        private readonly UIBinding.IntProperty _privateCostValueProperty = new UIBinding.IntProperty();
        private readonly UIBinding.BoolProperty _privateIsOwnProperty = new UIBinding.BoolProperty();
        private readonly UIBinding.BoolProperty _privateIsEquipedProperty = new UIBinding.BoolProperty();
        private readonly UIBinding.BoolProperty _privateMoneyEnoughProperty = new UIBinding.BoolProperty();
        #endregion
         #region Data

        /// <summary>
        /// This is reassigned from TankGarage.Inst.CurrentTankId on every OnBringIn that carries a
        /// barrelId.
        /// </summary>
        int tankId;
        /// <summary>
        /// 炮台Id
        /// </summary>
        int barrelId;
        /// <summary>
        /// 炮台价格
        /// </summary>
        Cost cost;
        //零件类型
        TurretTreeNodeType barrelType = TurretTreeNodeType.Barrel;
        //零件配置数据
        IBarrelCfgData barrelCfg;
        //零件数据
        ITurretProfile turretProfile;
        #endregion

        #region Method

        //炮台数据刷新
        private void Refresh()
        {
            // IsEquiped compares this active barrel id with barrelId, so the barrel counts as
            // equipped only when it is the one active on this tank.
            var activeBarrel = turretProfile.GetActiveBarrel(tankId);
            // This temporary node gets only Id and NodeType, which is all the icon lookup below is
            // given.
            TurretTreeNode node = new TurretTreeNode();
            node.Id = barrelId;
            node.NodeType = barrelType;
            Title = LocalizeUtils.GetBarrelName(tankId, barrelId);
            Icon = UIDataUtils.GetEquipIconName(node);
            IsOwn = turretProfile.IsOwnBarrel(tankId, barrelId);
            IsEquiped = (activeBarrel == barrelId);

            //价格
            cost = barrelCfg.GetBarrelPrice(tankId, barrelId);
            CostIcon = UIDataUtils.GetCurrencySprite(cost.CostType);
            CostValue = cost.Value;
            // Wallet sufficiency is evaluated once per Refresh. It is updated again only when
            // UserProfileUpdate triggers another Refresh.
            MoneyEnough =ProfileMgr.PlayerWallet.IsMoneyEnough(cost);

            //属性
            var tankAttr = TankAttrMgr.Inst.CalcTankFinalAttr(tankId, -1, -1, -1, -100); //-100角度用不到，随便传的
            // The two attribute calls differ only in the second argument (-1 versus barrelId), so
            // subtracting their results isolates the effect of passing this barrel.
            var barrelAttr = TankAttrMgr.Inst.CalcTankFinalAttr(tankId, barrelId, -1, -1, -100);

            float tankDamage = tankAttr.Damage;
            float tankROF = tankAttr.RateOfFire;
            float tankTPM = tankAttr.BaseTPM;
            float tankTD = tankAttr.TargetingDuration;

            float barrelDamage = barrelAttr.Damage;
            float barrelROF = barrelAttr.RateOfFire;
            float barrelTPM = barrelAttr.BaseTPM;
            float barrelTD = barrelAttr.TargetingDuration;

            // The format keeps at most two decimals and drops trailing zeros, using the current
            // culture's separator. For example, 12.345 becomes "12.35", 12.5 becomes "12.5" and
            // 12.0 becomes "12".
            Damage = string.Format("{0:0.##}", barrelDamage);
            // For example, a tank damage of 10 and a barrel damage of 12.5 give a delta of 2.5 and
            // an abs of 2.5. A barrel damage of 8 gives -2 and 2. The abs line reads the delta
            // back from its binding.
            DamageDelta = barrelDamage - tankDamage;
            DamageDeltaAbs = Mathf.Abs(DamageDelta);
            ROF = string.Format("{0:0.##}", barrelROF);
            // Rate of fire, TPM and TD below follow the same pattern: a formatted barrel value,
            // then barrel minus tank, then the absolute value of that delta.
            ROFDelta = barrelROF - tankROF;
            ROFDeltaAbs = Mathf.Abs(ROFDelta);
            TPM = string.Format("{0:0.##}", barrelTPM);
            TPMDelta = barrelTPM - tankTPM;
            TPMDeltaAbs = Mathf.Abs(TPMDelta);
            TD = string.Format("{0:0.##}", barrelTD);
            TDDelta = barrelTD - tankTD;
            TDDeltaAbs = Mathf.Abs(TDDelta);

        }
        #endregion

        #region override
        /// <summary>
        /// Without a barrelId entry the page fills nothing and subscribes nothing. The stored value
        /// must be a boxed int for the cast to succeed.
        /// </summary>
        public override void OnBringIn()
        {
            if (Param.ContainsKey("barrelId"))
            {
                barrelId = (int)Param["barrelId"];
                tankId = TankGarage.Inst.CurrentTankId;
                Refresh();
                // The listener is added after the first Refresh, so the page shows data at once
                // and then refreshes on each UserProfileUpdate broadcast. OnDismiss removes it.
                Messenger.AddListener("UserProfileUpdate",Refresh);
            }
        }


        /// <summary>
        /// Refresh dereferences both values fetched here, so this callback has to come before
        /// OnBringIn.
        /// </summary>
        public override void OnCreate()
        {
            turretProfile = ProfileMgr.TurretProfile;
            barrelCfg = CfgDataCollection.GetBarrelCfgData(true);
            
        }

        /// <summary>
        /// The listener is removed before the base dismiss runs.
        /// </summary>
        public override void OnDismiss()
        {
            Messenger.RemoveListener("UserProfileUpdate", Refresh);
            base.OnDismiss();
            // Removing barrelId means a later OnBringIn without a new id skips Refresh instead of
            // reusing this one.
            if (Param.ContainsKey("barrelId")) Param.Remove("barrelId");
        }
        #endregion
        #region 事件处理
        // 点击购买
        public void OnTapBuy()
        {
            Debugger.Log(string.Format("购买炮管: {0} + {1}", barrelId, barrelType));
            // The purchase decision uses the MoneyEnough snapshot from the last Refresh, not a
            // fresh wallet query.
            if (MoneyEnough)
            {
                turretProfile.PurchaseBarrel(tankId, barrelId);
                // Activating right after the purchase means a bought barrel is also equipped
                // straight away.
                turretProfile.SetActiveBarrel(tankId, barrelId);
                //数据埋点
                GameAnalysis.Consume(tankId + "-" + barrelId, GameAnalysis.ConsumeType.购买炮管,cost);
            }
            else
            {
                // When money is short, no purchase is made and only a warning for the cost's
                // currency type is shown.
                PageHepler.WarnLackRes(cost.CostType);
            }
            // The page hides in both branches, whether or not the purchase happened.
            Hide();
        }

        // 点击装备
        public void OnTapUse()
        {
            // IsEquiped also comes from the last Refresh. When the barrel is already active,
            // nothing is set or broadcast.
            if (!IsEquiped)
            {
                Debugger.Log(string.Format("使用炮管: {0} + {1}", barrelId, barrelType));
                turretProfile.SetActiveBarrel(tankId, barrelId);
        
                // SwitchEquip is broadcast only after the active barrel changes. The
                // DONT_REQUIRE_LISTENER mode lets it go out even when nothing is subscribed.
                Messenger.Broadcast("SwitchEquip", MessengerMode.DONT_REQUIRE_LISTENER);
            }
            Hide();
        }

        // 点击关闭
        public void OnTapClose()
        {
            // Closing changes no profile data and only hides the page.
            Hide();
        }

        #endregion
}
