/*
 * Owns a pointer to a native interface object created in the constructor. Login converts the three
 * strings into native character pointers that are held only for the duration of the call.
 */
using msclr.interop;

namespace W32_ACEInterface
{
    // The connection to the ACE server: an interface of the native library and its session.
    public unsafe class AccessEngine
    {
        private readonly CW32_ACEInterface* m_pACEInterface;

        public AccessEngine()
        {
            m_pACEInterface = Module1.ConstructInterface((CW32_ACEInterface*)Module1.@new(4u));
        }

        internal CW32_ACEInterface* ACEInterface
        {
            get { return m_pACEInterface; }
        }

        public API_RETURN_CODES_CS Login(string userName, string password, string serverName)
        {
            using (marshal_context context = new marshal_context())
            {
                char* pszUserName, pszPassword, pszServerName;
                // Registering each handle with the context ties its string to the context's
                // lifetime. Disposing the context at the end of the using block releases the
                // strings, after the native login has returned.
                context._clean_up_list.AddLast(new UnicodeStringHandle(&pszUserName, userName));
                context._clean_up_list.AddLast(new UnicodeStringHandle(&pszPassword, password));
                context._clean_up_list.AddLast(new UnicodeStringHandle(&pszServerName, serverName));
                return (API_RETURN_CODES_CS)Module1.LoginInterface(m_pACEInterface, pszUserName, pszPassword, pszServerName);
            }
        }
    }
}
