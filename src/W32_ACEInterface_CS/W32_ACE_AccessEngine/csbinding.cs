/*
 * Managed helpers for native string and buffer handling inside msclr.interop. marshal_context
 * keeps a linked list of objects and, when disposed, disposes each entry that implements
 * IDisposable. UnicodeStringHandle copies a managed string into unmanaged UTF-16 memory, writes
 * that pointer into the caller's slot, and frees the memory when disposed. NativeBuffer releases
 * its pointer through Module1.free.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr
{
    namespace interop
    {
        #region Various and helpers

        internal class context_node_base
        {

            /// <summary>
            /// Static flag shared by every derived node type. Nothing in these classes reads it.
            /// </summary>
            public static bool _Needs_Context = true;
        }


        internal class marshal_context : IDisposable
        {
            #region constructor

            public marshal_context()
            {
                _clean_up_list = new LinkedList<object>();
            }

            #endregion

            #region methods

            private void _CleanUp()
            {
                // Entries that do not implement IDisposable are skipped. The list is never
                // cleared, so a second Dispose disposes the same entries again.
                foreach (object item in _clean_up_list)
                {
                    var obj = item as IDisposable;
                    if (obj != null)
                        obj.Dispose();
                }
            }
            #endregion

            #region IDisposable implementation

            /// <summary>
            /// With disposing false this does nothing, so no list entries are touched.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                    _CleanUp();
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion

            internal readonly LinkedList<object> _clean_up_list;
        }








        #region Class UnicodeStringHandle and NativeBuffer
        internal unsafe class UnicodeStringHandle : context_node_base, IDisposable
        {
            #region constructor

            /// <summary>
            /// The pointer written to _to_object stays valid only until this handle is disposed. A
            /// null string gives IntPtr.Zero.
            /// </summary>
            public UnicodeStringHandle(char** _to_object, String _from_object)
            {
                _ip = Marshal.StringToHGlobalUni(_from_object);
                *_to_object = (char*)_ip.ToPointer();
            }
            #endregion

            #region methods

            private void _CleanUp()
            {
                // The zero check covers the null-string case, in which nothing was allocated.
                if (_ip != IntPtr.Zero)
                    Marshal.FreeHGlobal(_ip);

            }
            #endregion

            #region IDisposable implementation

            /// <summary>
            /// Frees the memory whether or not disposing is true.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                _CleanUp();
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion

            IntPtr _ip;
        };

        internal unsafe class NativeBuffer : context_node_base, IDisposable
        {
            private void _FREE(void* p)
            {
                Module1.free(p);
            }
            private void _CleanUp()
            {
                _FREE(_ptr);
            }

            /// <summary>
            /// Both branches end up calling _FREE on _ptr, so the disposing flag does not change
            /// the outcome.
            /// </summary>
            protected virtual unsafe void Dispose(bool disposing)
            {
                if (disposing)
                    _FREE(_ptr);
                else
                    _CleanUp();
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private unsafe sbyte* _ptr;
        };



        #endregion
        #endregion
    }
}
