/*
 * Holds one value of struct type T in memory that processes share under a given name. Open gets a
 * mutex object from xcjfowdg.goxkjeiv, sizes the region to the marshaled size of T, maps it and
 * wraps the pointer in an xcjfowcl accessor. Value reads T at offset 0, and Update reads,
 * transforms and writes it back. Each access is bracketed by xxojpflv(-1) and xxojpflu on that
 * mutex object. Open must succeed before Value or Update is used, because both dereference the
 * accessor.
 */
using System;
using System.Runtime.InteropServices;

namespace HardwareId
{
    internal sealed class SharedMemory<T> : IDisposable where T : struct
    {
        private readonly string name;

        private xcjfowdf mutex;

        private MappedView view;

        private xcjfowcl accessor;

        public T Value
        {
            get
            {
                mutex.xxojpflv(-1);
                try
                {
                    return accessor.rkybhnky<T>(0L);
                }
                finally
                {
                    mutex.xxojpflu();
                }
            }
        }

        public SharedMemory(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("");
            }

            this.name = name;
        }

        public void Dispose()
        {
            Close();
            GC.SuppressFinalize(this);
        }

        public bool Open()
        {
            mutex = xcjfowdg.goxkjeiv(name, false);
            try
            {
                // The capacity is Marshal.SizeOf(T). For example, a sequential struct holding an
                // int and then a long measures 16 bytes: 4 for the int, 4 of padding and 8 for the
                // long.
                xcjfowka options = new xcjfowka(name, (long)Marshal.SizeOf(typeof(T)));
                view = new MappedView(options);
                accessor = new xcjfowcl(view.Pointer, options.yykvxyfa);
                return true;
            }
            catch
            {
                // Any failure while mapping is reported as false instead of an exception, and view
                // and accessor may then still be null.
                return false;
            }
            finally
            {
                mutex.xxojpflu();
            }
        }

        /// <summary>
        /// Disposing the view releases the pointer, flushes the view and, for file-backed maps, may
        /// delete the file. Setting view to null stops a second Close from disposing it again.
        /// </summary>
        public void Close()
        {
            if (view != null)
            {
                view.Dispose();
                view = null;
            }

            if (mutex != null)
            {
                mutex.Dispose();
            }
        }

        /// <summary>
        /// The read, the callback and the write all happen inside one xxojpflv/xxojpflu bracket, so
        /// the transformation is applied to the value just read.
        /// </summary>
        public void Update(Func<T, T> update)
        {
            mutex.xxojpflv(-1);
            try
            {
                T value = update(accessor.rkybhnky<T>(0L));
                accessor.rkybhnla(value, 0L);
            }
            finally
            {
                mutex.xxojpflu();
            }
        }
    }
}
