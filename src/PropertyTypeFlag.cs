/*
 * Byte flags marking whether properties apply to the game, the actor, or both; GameAndActor equals
 * 3.
 */
using System;

[Flags]
public enum PropertyTypeFlag : byte
{
    None = 0,
    Game = 1 << 0,
    Actor = 1 << 1,
    GameAndActor = Game | Actor
}
