/*
 * Routes command streams to registered root entities by identifier, and keeps the latest stream
 * for each identifier so that entities can fetch it later. Execute first caches the stream and
 * then forwards it to the matching RootEntity, if one is registered. Request lets a single entity
 * pull the cached stream on its own. Both dictionaries are static and shared by every caller.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public static class CommandProcessor
{
    public static void AddRoot(RootEntity root)
    {
        // Dictionary.Add throws if a root with the same Identifier is already registered.
        rootEntities.Add(root.Identifier, root);
    }
    public static void RemoveRoot(RootEntity root)
    {
        if(RootExist(root))
        rootEntities.Remove(root.Identifier);
    }
    public static bool RootExist(RootEntity root)
    {
        return RootExist(root.Identifier);
    }
    public static bool RootExist(string Identifier)
    {  
        return rootEntities.ContainsKey(Identifier);
    }
    public static Dictionary<string, RootEntity> rootEntities = new Dictionary<string, RootEntity>();
    public static Dictionary<string, CommandStream> ParamCollections = new Dictionary<string, CommandStream>();
    /// <summary>
    /// The stream is stored even when no root is registered yet, so a root or entity that arrives
    /// later can still receive it through Request.
    /// </summary>
    public static void Execute(CommandStream stream)
    {
        if (!ParamCollections.ContainsKey(stream.identifier))
            ParamCollections.Add(stream.identifier, stream);
        else
            ParamCollections[stream.identifier] = stream;
        if (RootExist(stream.identifier))
        {
            rootEntities[stream.identifier].Execute(stream);
        }
    }
    
    public static void Hide(string identifier)
    {
      // Sends the key "Load" with false, which a LoadEntity whose key is "Load" treats as an
      // unload.
      Execute(CommandStream.CreateParam(identifier,"Load",false));
    }
    

    public static void Request(BaseEntity entity)
    {
        if (ParamCollections.ContainsKey(entity.Identifier))
        {
            entity.Execute(ParamCollections[entity.Identifier]);
        }
    }
    /// <summary>
    /// Returns false when no root is registered under the entity's Identifier, or when that root's
    /// entitys list does not hold this entity.
    /// </summary>
    public static bool EntityExist(Entity entity)
    {
        RootEntity manager;
        rootEntities.TryGetValue(entity.Identifier, out manager);
        if (manager == null) return false;
        return manager.entitys.Contains(entity);
    }
}
