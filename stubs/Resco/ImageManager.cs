// Part of the stand-in for the Resco library: Resco.ImageManager (images from an assembly's manifest resources).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Resco.ImageManager
{
    /// <summary>
    /// Loads images by name from the manifest resources of a type's assembly and keeps them.
    /// A name matches a resource of that name, with an image extension, or ending in "." + name.
    /// </summary>
    public class ImageManager : IDisposable
    {
        private static readonly string[] s_Extensions = { string.Empty, ".png", ".bmp", ".jpg", ".gif" };
        private readonly Assembly m_Assembly;
        private readonly Dictionary<string, Bitmap> m_Cache = new Dictionary<string, Bitmap>();

        /// <summary>An image manager for the resources of the type's assembly.</summary>
        public ImageManager(Type type)
        {
            m_Assembly = type.Assembly;
        }

        /// <summary>The image of that name, or null when there is none.</summary>
        public Bitmap GetImage(string sName)
        {
            if (string.IsNullOrEmpty(sName))
            {
                return null;
            }
            lock (m_Cache)
            {
                Bitmap bmp;
                if (m_Cache.TryGetValue(sName, out bmp))
                {
                    return bmp;
                }
                string resource = FindResource(sName);
                if (resource != null)
                {
                    using (Stream stream = m_Assembly.GetManifestResourceStream(resource))
                    {
                        if (stream != null)
                        {
                            bmp = new Bitmap(stream);
                        }
                    }
                }
                if (bmp == null)
                {
                    Console.Error.WriteLine("Resco stand-in: no image resource '" + sName + "'");
                }
                m_Cache[sName] = bmp;
                return bmp;
            }
        }

        private string FindResource(string sName)
        {
            string[] names = m_Assembly.GetManifestResourceNames();
            foreach (string ext in s_Extensions)
            {
                string wanted = sName + ext;
                foreach (string n in names)
                {
                    if (string.Equals(n, wanted, StringComparison.OrdinalIgnoreCase))
                    {
                        return n;
                    }
                }
                foreach (string n in names)
                {
                    if (n.EndsWith("." + wanted, StringComparison.OrdinalIgnoreCase))
                    {
                        return n;
                    }
                }
            }
            return null;
        }

        /// <summary>Forgets the loaded images (disposing them when bDispose).</summary>
        public void Collect(bool bDispose)
        {
            lock (m_Cache)
            {
                if (bDispose)
                {
                    foreach (Bitmap bmp in m_Cache.Values)
                    {
                        if (bmp != null)
                        {
                            bmp.Dispose();
                        }
                    }
                }
                m_Cache.Clear();
            }
        }

        /// <summary>Releases the loaded images.</summary>
        public void Dispose()
        {
            Collect(true);
        }
    }
}
