/*
 * Marker attribute for native callback methods; the delegate type it takes is discarded.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
	public MonoPInvokeCallbackAttribute(Type type)
	{
	}
}
