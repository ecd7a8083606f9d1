using System;
using UnityEngine;

public static class SerializableDictionary
{
	/// <summary>
	/// Default implementation of <see cref="SerializableDictionaryBase.Storage"/>
	/// </summary>
	/// <typeparam name="T">Type of the stored data.</typeparam>
	public class Storage<T> : SerializableDictionaryBase.Storage
    {
        /// <summary>
        /// Holds the stored value; T must be a type Unity can serialize for it to be saved.
        /// </summary>
        public T Data;
	}
}
