/*
 * Defines a method-only attribute whose constructor ignores its type argument, plus a constant
 * plugin name.
 */
using System;

namespace IIPSMobile
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : System.Attribute
    {
	public MonoPInvokeCallbackAttribute(System.Type t)
	{}
    }

	public class IIPSPluginName
	{
		public const string pluginName = "gcloud";
	}
}
