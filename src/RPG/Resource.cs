using System;

namespace RPG
{
    /// <summary>
    /// Reference-counted wrapper for a loaded asset, named by file and folder.
    /// </summary>
    public sealed class Resource
    {
        private bool isDisposed;
        internal object resource;
        private int counter;
        private string _filename;
        private string _dirname;

        public Resource(string filename, string dirname, Object resource)
        {
            _filename = filename;
            _dirname = dirname;
            this.resource = resource;
        }
        /// <summary>
        /// Call once for each user of the resource; Counter shows how many holders remain.
        /// </summary>
        internal void IncreaseCounter()
        {
        }

        public int Counter { get; }
        
        /// <summary>
        /// Frees the wrapped asset; isDisposed guards against a second release.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// The fully resolved name, including extension.
        /// </summary>
        public string filename { set { } }
        public string dirname { set { } }

        /// <summary>
        /// Indicates whether this resource can be disposed once the counter reaches 0.
        /// </summary>
        public bool Disposable;

        /// <summary>
        /// The hue at which this resource has been rendered to.
        /// </summary>
        public int hue;
    }
}
