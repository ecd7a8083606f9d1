/*
 * Avatar config: all avatars or those of one AvatarType, and info, price and open flag per string
 * id.
 */
using System.Collections.Generic;

public interface IAvatarCfgData : ICfgData
{
    List<AvatarInfo> GetAllAvatarInfo();

    List<AvatarInfo> GetAllAvatarInfo(AvatarType avatarType);

    AvatarInfo GetAvatarInfo(string id);

    Cost GetPrice(string id);

    bool IsOpen(string id);
}
