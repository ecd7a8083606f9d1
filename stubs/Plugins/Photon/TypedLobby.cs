// Stands in for PUN classic's TypedLobby: the lobby named on joining and creating rooms; no lobby is kept here.
using System;

public class TypedLobby
{
    public TypedLobby(string name, Enum type)
    {
    }
}
