/*
 * Stores sprite border values by name; GetBorder returns Vector4.zero for any name not in the
 * collection.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Sprite/SpriteBoarderCollection", fileName = "SpriteBoarderCollection")]
public class SpriteBoarderCollection : ScriptableObject {

	public StringVector4Dictionary Collection = new StringVector4Dictionary();

    public Vector4 GetBorder(string name)
    {
        return Collection.ContainsKey(name) ? Collection[name] : Vector4.zero;
    }
}
