/*
 * Declares VIP configuration: lookup by id, the full list, and id validation.
 */
using System.Collections.Generic;

public interface IVipCfgData : ICfgData
{
    VipCfgInfo GetVipCfgInfo(int id);

    List<VipCfgInfo> GetAll();

    bool ValidateId(int id);
}
