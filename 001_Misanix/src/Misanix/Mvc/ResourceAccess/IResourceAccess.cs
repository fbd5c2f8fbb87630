/*
 * Gets scripts and stylesheets as strings and images as streams, each by name.
 */
using System;
using System.IO;

namespace Misanix.Mvc.ResourceAccess
{
    public interface IResourceAccess
    {
        String GetScript(String ScriptName);
        String GetCSS(String CssName);
        Stream GetImage(String ImageName);
    }
}
