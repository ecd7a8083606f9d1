// Stands in for LeanCloud's AVFile: no LeanCloud storage is reached; SaveAsync keeps the file in the temporary cache folder and Url points at it.
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace LeanCloud
{
    public class AVFile
    {
        private readonly string _name;
        private readonly byte[] _data;

        public AVFile(string name, byte[] data, string mimeType = null)
        {
            _name = name;
            _data = data;
        }

        public Uri Url { get; private set; }

        public Task SaveAsync()
        {
            string folder = Path.Combine(Application.temporaryCachePath, "AVFile");
            string path = Path.Combine(folder, Guid.NewGuid().ToString("N") + "_" + Path.GetFileName(_name));
            return Task.Run(() =>
            {
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(path, _data ?? new byte[0]);
                Url = new Uri(path);
            });
        }
    }
}
