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
				from assembly in AppDomain.CurrentDomain.GetAssemblies()
				where assembly.GetName().Name.StartsWith("Chrom") == false
				from type in assembly.GetTypes()
				where typeof(JsonConverter).IsAssignableFrom(type)
				where type.IsAbstract == false && type.IsGenericTypeDefinition == false
				where type.GetConstructor(new Type[] { }) != null
				where !(type.Namespace != null && type.Namespace.StartsWith("Newtonsoft.Json"))
				orderby type.Namespace != null && type.Namespace.StartsWith("RenviLia")
				select type
			)
			.Union(new Type[] { typeof(StringEnumConverter), typeof(VersionConverter), })
			.Select(type => (JsonConverter)Activator.CreateInstance(type))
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
