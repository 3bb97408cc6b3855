/*
 * Delegates that convert an input value into an output, generic and object-based.
 */
using System;

namespace LitJson
{
	public delegate TValue ImporterFunc<TJson,TValue>  (TJson input);
    internal delegate Object ImporterFunc(Object input);
}
