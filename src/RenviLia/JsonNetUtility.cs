using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace RenviLia
{
	/// <summary>
	/// Installs one shared Newtonsoft settings object as the global default, so every JsonConvert
	/// call without explicit settings uses the converters collected here.
	/// </summary>
	public static class JsonNetUtility
	{
		/// <summary>
		/// Every concrete JsonConverter with a public parameterless constructor in loaded
		/// assemblies is instantiated, except Newtonsoft's own; RenviLia types sort last. The
		/// enum-as-string and Version converters are always added.
		/// </summary>
		public static JsonSerializerSettings defaultSettings = new JsonSerializerSettings
		{
			Converters = (
				from _a in AppDomain.CurrentDomain.GetAssemblies()
				where _a.GetName().Name.StartsWith("Chrom") == false
				from _v in _a.GetTypes()
				where typeof(JsonConverter).IsAssignableFrom(_v)
				where _v.IsAbstract == false && _v.IsGenericTypeDefinition == false
				where _v.GetConstructor(new Type[] { }) != null
				where !(_v.Namespace != null && _v.Namespace.StartsWith("Newtonsoft.Json"))
				orderby _v.Namespace != null && _v.Namespace.StartsWith("RenviLia")
				select _v
			)
			.Union(new Type[] { typeof(StringEnumConverter), typeof(VersionConverter), })
			.Select(_v => (JsonConverter)Activator.CreateInstance(_v))
			.ToList()
		};

		static JsonNetUtility()
		{
			Initialize();
		}

		/// <summary>
		/// Runs at player start so the defaults are set even if the static constructor has not run
		/// yet.
		/// </summary>
		[RuntimeInitializeOnLoadMethod]
		static void Initialize()
		{
			JsonConvert.DefaultSettings = () => defaultSettings;
		}
	}
}
