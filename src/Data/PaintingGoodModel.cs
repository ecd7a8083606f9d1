/*
 * Holds the display values for one purchasable painting entry as an item context. Each public
 * property reads and writes through its own private binding object, so the value lives in the
 * binding rather than in a plain field. The price field holds the Cost next to these bound values.
 * Nothing in this class computes MoneyEnough or CanBuy from the price, so whoever fills the model
 * must set them.
 */
using System;
using Data;
using UnityEngine.UI;
using XLua;

namespace Data
{
    public class PaintingGoodModel : UIBinding.ItemContext
    {
        /// <summary>
        /// This is a plain field, not a binding object, so assigning it never goes through the
        /// UIBinding wrappers that the properties below use.
        /// </summary>
        public Cost price;
        /// <summary>
        /// Each backing binding is readonly and created with the instance, so a property wrapper
        /// always talks to the same object for the life of the model.
        /// </summary>
        private readonly UIBinding.IntProperty _privateIndexProperty = new UIBinding.IntProperty();
        private readonly UIBinding.Property<string> _privateTimeProperty = new UIBinding.Property<string>();
        private readonly UIBinding.Property<string> _privateCostIconProperty = new UIBinding.Property<string>();
        private readonly UIBinding.IntProperty _privateCostValueProperty = new UIBinding.IntProperty();
        private readonly UIBinding.BoolProperty _privateMoneyEnoughProperty = new UIBinding.BoolProperty();
        private readonly UIBinding.BoolProperty _privateCanBuyProperty = new UIBinding.BoolProperty();

        /// <summary>
        /// Every property below is a pass-through: get returns the binding's stored value and set
        /// hands the new value to that same binding.
        /// </summary>
        public int Index
        {
            get
            {
                return _privateIndexProperty.GetValue();
            }
            set
            {
                _privateIndexProperty.SetValue(value);
            }
        }

        public string Time
        {
            get
            {
                return _privateTimeProperty.GetValue();
            }
            set
            {
                _privateTimeProperty.SetValue(value);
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

        public bool CanBuy
        {
            get
            {
                return _privateCanBuyProperty.GetValue();
            }
            set
            {
                _privateCanBuyProperty.SetValue(value);
            }
        }

    }
}
