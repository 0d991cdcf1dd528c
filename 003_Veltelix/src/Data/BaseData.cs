/*
 * Base wrapper for server JSON objects. Scalar getters read straight from the held node and fall
 * back to zero, false or an empty string. GetCached builds typed child wrappers by reflection and
 * keeps them in a per-type, per-key cache. The SetCached overloads write values back into the
 * node; the BaseData overload also stores the wrapper in the cache. Update merges another
 * instance's keys into this node and empties every cache bucket, so later typed reads rebuild from
 * the merged JSON. The cache is created only on first use.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
namespace Data
{
	public class BaseData
	{
		protected readonly JSONNode _data;

		/// <summary>
		/// The outer key is the requested wrapper type and the inner key the JSON field name, so
		/// one field can be cached under several wrapper types.
		/// </summary>
		private Dictionary<Type, Dictionary<string, object>> _cache;

		public BaseData( JSONNode data )
		{
			_data = data;
		}

		protected int ServerTime { get { return (int)CoreBase.Game.ServerTime; } }

		private void CreateCacheIfNotCreated()
		{
			if(_cache != null) return;

			_cache = new Dictionary<Type, Dictionary<string, object>>();
		}

		public virtual string GetData()
		{
			return _data.ToString();
		}

		/// <summary>
		/// Assigns each incoming key onto this node, overwriting matching keys; keys absent from
		/// data keep their old values. Cache buckets are emptied but stay in place.
		/// </summary>
		public virtual void Update( BaseData data )
		{
			var list = new List<string>(data._data.GetKeys());
			foreach( string name in list )
			{
				_data[name] = data._data[name];
			}

			if(_cache == null) return;

			foreach( KeyValuePair<Type, Dictionary<string, object>> pair in _cache )
			{
				pair.Value.Clear();
			}
		}

		public bool Contains( string name )
		{
			return _data.ContainsKey(name);
		}

		#region Cached

		/// <summary>
		/// Returns default(T) when the key is absent, without touching the cache. Otherwise T needs
		/// a public constructor taking the node, or Activator.CreateInstance throws. The instance
		/// is reused until Update clears the bucket or SetCached replaces it.
		/// </summary>
		protected T GetCached<T>( string name )
		{
			if(!_data.ContainsKey(name)) return default(T);

			Type type = typeof(T);
			object result = null;
			Dictionary<string, object> cache1 = null;

			CreateCacheIfNotCreated();

			if(!_cache.TryGetValue(type, out cache1))
			{
				cache1 = new Dictionary<string, object>();

				_cache.Add(type, cache1);
			}

			// The Count check only skips the lookup on an empty bucket; the outcome is the same
			// either way.
			if(cache1.Count < 1 || !cache1.TryGetValue(name, out result))
			{
				result = Activator.CreateInstance(type, _data[name]);

				cache1.Add(name, result);
			}

			return (T)result;
		}

        /// <summary>
        /// Like the overload above, but passes receiveTime as a second constructor argument. The
        /// cache key ignores the time, so a later call with a different time returns the first
        /// instance.
        /// </summary>
        protected T GetCached<T>(string name, DateTime receiveTime)
        {
            if (!_data.ContainsKey(name)) return default(T);

            Type type = typeof(T);
            object result = null;
            Dictionary<string, object> cache1 = null;

            CreateCacheIfNotCreated();

            if (!_cache.TryGetValue(type, out cache1))
            {
                cache1 = new Dictionary<string, object>();

                _cache.Add(type, cache1);
            }

            if (cache1.Count < 1 || !cache1.TryGetValue(name, out result))
            {
                result = Activator.CreateInstance(type, _data[name], receiveTime);

                cache1.Add(name, result);
            }

            return (T)result;
        }

        /// <summary>
        /// A null value removes the key from the node and drops any wrapper cached under this type,
        /// then returns null. Otherwise the wrapper's node is put into this node and the wrapper
        /// becomes the cached instance, so GetCached&lt;T&gt; of the same type returns it.
        /// </summary>
        protected T SetCached<T>( string name, T value )
			where T : BaseData
		{
			Type type = typeof(T);
			Dictionary<string, object> cache = null;

			if(value == null)
			{
				_data.Remove(name);

				if(_cache == null) return null;
				if(!_cache.TryGetValue(type, out cache)) return null;

				cache.Remove(name);

				return null;
			}

			CreateCacheIfNotCreated();

			if(!_cache.TryGetValue(type, out cache))
			{
				cache = new Dictionary<string, object>();
				_cache.Add(type, cache);
			}

			_data[name] = value._data;
			cache[name] = value;

			return value;
		}

		protected void SetCached( string name, int value )
		{
			_data[name] = value;
		}

		protected void SetCached( string name, long value )
		{
			_data[name] = value;
		}

		protected void SetCached( string name, double value )
		{
			// Doubles are stored in their string form rather than as a number.
			_data[name] = value.ToString();
		}

		protected void SetCached( string name, string value )
		{
			_data[name] = value;
		}

		protected void SetCached( string name, bool value )
		{
			// Booleans are stored as 1 or 0.
			_data[name] = value ? 1 : 0;
		}

		protected int GetCachedInt( string name )
		{
			return _data.ContainsKey(name) ? _data[name].AsInt : 0;
		}

		protected long GetCachedLong( string name )
		{
			return _data.ContainsKey(name) ? _data[name].AsLong : 0;
		}

		protected uint GetCachedUInt( string name )
		{
			return _data.ContainsKey(name) ? _data[name].AsUInt : 0;
		}

		protected float GetCachedFloat( string name )
		{
			return _data.ContainsKey(name) ? _data[name].AsFloat : 0;
		}

		protected double GetCachedDouble( string name )
		{
			return _data.ContainsKey(name) ? _data[name].AsDouble : 0;
		}

		protected bool GetCachedBool( string name )
		{
			return _data.ContainsKey(name) ? _data[name].AsBool : false;
		}

		protected string GetCachedString( string name )
		{
			return _data.ContainsKey(name) ? _data[name].Value : string.Empty;
		}

		/// <summary>
		/// Unlike the getters above, this has no ContainsKey check, so a missing key yields
		/// whatever the node's indexer returns.
		/// </summary>
		protected JSONNode GetJsonNode( string name )
		{
			return _data[name];
		}

		#endregion

	}
}
