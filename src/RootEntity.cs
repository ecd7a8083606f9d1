using System.Collections.Generic;

/// <summary>
/// Head of a group of entities under one identifier: it registers with CommandProcessor when it
/// starts, hands every stream for its identifier to the entities below it, and leaves on destroy.
/// </summary>
public class RootEntity : BaseEntity
{
    public List<Entity> entitys = new List<Entity>();

    public override void OnCreate()
    {
        if (!CommandProcessor.RootExist(this))
        {
            CommandProcessor.AddRoot(this);
        }
        AddData();
    }

    /// <summary>
    /// Collects the entities below this root again (a loaded mark brings new ones) and gives them
    /// the latest stream kept for the identifier.
    /// </summary>
    public void AddData()
    {
        entitys.Clear();
        foreach (var entity in GetComponentsInChildren<Entity>(true))
        {
            entity.Root = this;
            entitys.Add(entity);
        }
        CommandProcessor.Request(this);
    }

    public override void Execute(CommandStream stream)
    {
        for (int i = 0; i < entitys.Count; i++)
        {
            if (entitys[i] != null)
            {
                entitys[i].Execute(stream);
            }
        }
    }

    private void OnDestroy()
    {
        RootEntity registered;
        if (CommandProcessor.rootEntities.TryGetValue(Identifier, out registered) && registered == this)
        {
            CommandProcessor.RemoveRoot(this);
        }
    }
}
