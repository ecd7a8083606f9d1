/*
 * Base for entities that a RootEntity drives, linked to their neighbours and looking up their own
 * value in a stream by key. Execute here does nothing.
 */
using UnityEngine;
public abstract class Entity : BaseEntity
{
	public RootEntity Root;
	public Entity next;
	public Entity last;
	public string key ="None";	
	public override void Execute (CommandStream stream)
	{

	}
}
