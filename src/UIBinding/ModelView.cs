using UnityEngine;
using System.Collections.Generic;
using Exception = System.Exception;

namespace UIBinding
{
    /// <summary>
    /// Resolves model members by path and caches each result per view, so repeated lookups skip the
    /// path walk until the view is destroyed.
    /// </summary>
    public class ModelView : MonoBehaviour
    {
        protected IContext Context;
        /// <summary>
        /// Keys are CachePathPrefix plus path. A view whose context is replaced clears them
        /// (ClearCaches), so no result found for the old context is returned.
        /// </summary>
        readonly Dictionary<string, Collection> _cacheCollections = new Dictionary<string, Collection>();
        readonly Dictionary<string, System.Action> _cacheActions = new Dictionary<string, System.Action>();
        readonly Dictionary<string, System.Action<object[]>> _cacheParamsActions = new Dictionary<string, System.Action<object[]>>();
        readonly Dictionary<string, object> _cacheProperties = new Dictionary<string, object>();

        /// <summary>
        /// Prepended to every cache key, so two views sharing a path can keep separate entries when
        /// their prefixes differ.
        /// </summary>
        protected string CachePathPrefix = string.Empty;

        protected void ClearCaches()
        {
            _cacheCollections.Clear();
            _cacheActions.Clear();
            _cacheParamsActions.Clear();
            _cacheProperties.Clear();
        }

		/// <summary>
		/// Find any property by path
		/// Path should be in format: [/]Root[/next path node][/next path node]/PropertyName
		/// </summary>
		/// <param name="path">Path in this view model to the property</param>
		/// <returns>Object with property value (boxing struct)</returns>
		public object FindProperty(string path)
		{
		    // With no context yet, nothing is looked up and nothing is cached, so a later call
		    // after the context is set still resolves normally.
		    if (Context == null)
		    {
                return null;
            }
            try
            {
                // A null result is stored too, so a path that resolved to null is not searched
                // again.
                if (!_cacheProperties.ContainsKey(CachePathPrefix + path))
                {
                    _cacheProperties[CachePathPrefix + path] = BindingCore.FindProperty(Context, path);
                }

                return _cacheProperties[CachePathPrefix + path];
            }
            catch (Exception ex)
            {
                // Errors are logged and turned into null. A failed lookup is not cached, so it is
                // retried and logged again on every call.
                Debug.LogError("Failed to find property " + path + "\n" + ex);
                return null;
            }
        }

        /// <summary>
        /// Find an Action by path
        /// Path should be in format: [/]Root[/next path node][/next path node]/Action
        /// </summary>
        /// <param name="path">Path in this view model to the action</param>
        /// <returns>Action</returns>
        public System.Action FindAction(string path)
        {
            if (Context == null)
            {
                return null;
            }
            try
            {
                if (!_cacheActions.ContainsKey(CachePathPrefix + path))
                {
                    // Uses the parameterless node converter. A params action at the same path goes
                    // to the separate params cache.
                    _cacheActions[CachePathPrefix + path] = BindingCore.Find<System.Action>(Context, path, BindingCore.NodeToAction);
                }

                return _cacheActions[CachePathPrefix + path];
            }
            catch (Exception ex)
            {
                Debug.LogError("Failed to find Action " + path + "\n" + ex);
                return null;
            }
        }

        /// <summary>
        /// Find an Action with parameters by path
        /// Path should be in format: [/]Root[/next path node][/next path node]/Action
        /// </summary>
        /// <param name="path">Path in this view model to the action</param>
        /// <returns>Action with parameters</returns>
        public System.Action<object[]> FindParamsAction(string path)
        {
            if (Context == null)
            {
                return null;
            }
            try
            {
                if (!_cacheParamsActions.ContainsKey(CachePathPrefix + path))
                {
                    _cacheParamsActions[CachePathPrefix + path] = BindingCore.Find<System.Action<object[]>>(Context, path, BindingCore.NodeToParamsAction);
                }

                return _cacheParamsActions[CachePathPrefix + path];
            }
            catch (Exception ex)
            {
                Debug.LogError("Failed to find Action " + path + "\n" + ex);
                return null;
            }
        }

        /// <summary>
        /// Find any collection by path
        /// Path should be in format: [/]Root[/next path node][/next path node]/Collection
        /// </summary>
        /// <param name="path">Path in this view model to the collection</param>
        /// <returns>Collection</returns>
        public Collection FindCollection(string path)
        {
            if (Context == null)
            {
                return null;
            }
            try
            {
                // A failure here gives null, so callers must handle a missing collection.
                if (!_cacheCollections.ContainsKey(CachePathPrefix + path))
                {
                    _cacheCollections[CachePathPrefix + path] = BindingCore.Find<Collection>(Context, path, BindingCore.NodeToCollection);
                }

                return _cacheCollections[CachePathPrefix + path];
            }
            catch (Exception ex)
            {
                Debug.LogError("Failed to find collection " + path + "\n" + ex);
                return null;
            }
        }
    }
}
