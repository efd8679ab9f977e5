// Stand-in for the game engine's AssetBundle: a bundle is a folder of files, or one zip archive of them. An
// asset is found by its file name, with or without the extension, in any sub-folder (the first in path order).
// A file loads as a TextAsset of its bytes; an asset of another type (art) is what Resources gives for it, the
// host's blank placeholder or null. A bundle file that is not here is art the project does not hold: an empty
// bundle, whose main asset is a blank model (an empty skinned and an empty static renderer of empty meshes), its skin
// a child alike.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private bool m_NotHere;
        private readonly Dictionary<string, Func<byte[]>> m_Files = new Dictionary<string, Func<byte[]>>(StringComparer.OrdinalIgnoreCase);

        private void AddFile(string path, Func<byte[]> read)
        {
            string fileName = Path.GetFileName(path);
            m_Files.TryAdd(fileName, read);
            m_Files.TryAdd(Path.GetFileNameWithoutExtension(fileName), read);
        }

        /// <summary>
        /// A folder, or a file holding a zip archive; null for a file that is not one; an empty bundle where there is
        /// nothing (art not held).
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (File.Exists(path))
            {
                return LoadFromMemory(File.ReadAllBytes(path));
            }
            if (!Directory.Exists(path))
            {
                return new AssetBundle { name = Path.GetFileNameWithoutExtension(path), m_NotHere = true };
            }
            List<string> files = new List<string>(Directory.GetFiles(path, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            AssetBundle bundle = new AssetBundle();
            bundle.name = Path.GetFileName(path.TrimEnd('/', '\\'));
            foreach (string file in files)
            {
                bundle.AddFile(file, () => File.ReadAllBytes(file));
            }
            return bundle;
        }

        /// <summary>
        /// The bytes of a zip archive; null when they are not one.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null || binary.Length < 4 || binary[0] != 'P' || binary[1] != 'K' || binary[2] != 3 || binary[3] != 4)
            {
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
            {
                List<ZipArchiveEntry> entries = new List<ZipArchiveEntry>(zip.Entries);
                entries.Sort((a, b) => string.CompareOrdinal(a.FullName, b.FullName));
                foreach (ZipArchiveEntry entry in entries)
                {
                    if (entry.Name.Length == 0)
                    {
                        continue;
                    }
                    MemoryStream content = new MemoryStream();
                    using (Stream s = entry.Open())
                    {
                        s.CopyTo(content);
                    }
                    byte[] bytes = content.ToArray();
                    bundle.AddFile(entry.FullName, () => bytes);
                }
            }
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest(LoadFromFile(path));
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest(LoadFromMemory(binary));
        }

        public Object mainAsset
        {
            get
            {
                if (!m_NotHere)
                {
                    return null;
                }
                GameObject blank = new GameObject(name);
                blank.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh();
                // A static model's renderer too (a shadow's, a decoration's), of an empty mesh.
                blank.AddComponent<MeshFilter>().sharedMesh = new Mesh();
                blank.AddComponent<MeshRenderer>();
                GameObject skin = new GameObject(name);
                skin.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh();
                skin.transform.SetParent(blank.transform, false);
                return blank;
            }
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            if (type != typeof(Object) && type != typeof(TextAsset))
            {
                return Resources.Load(name, type);
            }
            Func<byte[]> read;
            if (string.IsNullOrEmpty(name) || !m_Files.TryGetValue(Path.GetFileName(name), out read))
            {
                return null;
            }
            TextAsset asset = new TextAsset(read());
            asset.name = Path.GetFileNameWithoutExtension(name);
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest(LoadAsset(name, type));
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            return LoadAssetAsync(name, typeof(T));
        }

        public Object Load(string name)
        {
            return LoadAsset(name);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Files.Clear();
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        private readonly AssetBundle m_Bundle;

        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            m_Bundle = bundle;
        }

        public AssetBundle assetBundle
        {
            get { return m_Bundle; }
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        private readonly Object m_Asset;

        internal AssetBundleRequest(Object asset)
        {
            m_Asset = asset;
        }

        public Object asset
        {
            get { return m_Asset; }
        }
    }
}
