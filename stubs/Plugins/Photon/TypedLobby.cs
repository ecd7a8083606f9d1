// Stands in for PUN classic's TypedLobby: a lobby name and type (the game's own LobbyType enum).
using System;

public class TypedLobby
{
    public string Name;

    public Enum Type;

    public TypedLobby(string name, Enum type)
    {
        Name = name;
        Type = type;
    }
}
