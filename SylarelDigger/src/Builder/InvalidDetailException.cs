/*
 * Declares a parameterless internal exception type with no message or data of its own.
 */
using System;
using NETUtils.Geometry;
using NETUtils.GUI;
using NETUtils.Highlight;
using Sylarel.Interop;
using MultiLang;

namespace Sylarel.Digger.Builder
{
    internal class InvalidDetailException : Exception { public InvalidDetailException() { } }

}
