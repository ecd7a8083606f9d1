/*
 * Declares lookup of prop configuration, either one item by prop id or all items of a prop type.
 */
using System.Collections.Generic;

public interface IPropCfgData : ICfgData
{
    PropCfgItem GetPropCfgItem(int propId);

    List<PropCfgItem> GetPropCfgItems(PropType propType);
}
