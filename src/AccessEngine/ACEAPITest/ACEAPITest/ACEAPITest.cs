/*
 * Provides the shared base for the ACE API unit tests. It lazily creates one native interface and
 * logs in with the stored user, password and server pointers. Non-success return codes become
 * failed assertions, and each failure message is also kept in Results. Because error text is
 * looked up through the logged-in interface, most helpers go through LoginIfNecessary. After each
 * test, TestCleanup writes the collected messages to a file named after the test, then logs out
 * and frees the interface. AssemblyInitialize has to run first so that SaveResults knows its
 * output directory.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UnitTesting;

[TestClass]
public partial class ACEAPITest {
    private unsafe char* _userName;
    private unsafe char* _password;
    private unsafe char* _serverName;
    private unsafe CW32_ACEInterface* _ace;
    private unsafe char* _sessionGuid;
    protected List<string> _results;
    protected TestContext testContextInstance;
    public static string textFileDirectory;
    /// <summary>
    /// Builds a separate managed AccessEngine and logs it in with the same credentials as the
    /// native interface. A failed login fails the test through FailIfNecessary, so callers only
    /// ever receive a logged-in engine.
    /// </summary>
    protected unsafe AccessEngine CreateAndLoginAccessEngine() {
        AccessEngine engine = new AccessEngine();
        FailIfNecessary(engine.Login(new string(_userName), new string(_password), new string(_serverName)));
        return engine;
    }
    public TestContext TestContext {
        get {
            return testContextInstance;
        }
        set {
            testContextInstance = value;
        }
    }
    /// <summary>
    /// Each read may create the interface and log in, so simply reading this property can fail the
    /// test.
    /// </summary>
    public unsafe CW32_ACEInterface* ACEInterface {
        get {
            return LoginIfNecessary();
        }
    }
    /// <summary>
    /// The GUID is made once per instance and cached, and later reads return the same pointer.
    /// </summary>
    public unsafe char* SessionGuid {
        get {
            if (_sessionGuid == null) {
                _sessionGuid = MakeGuid();
            }
            return _sessionGuid;
        }
    }
    public List<string> Results {
        get {
            if (_results == null) {
                _results = new List<string>();
            }
            return _results;
        }
    }
    /// <summary>
    /// Returns the cached interface, or on first use allocates 4 bytes, constructs the interface in
    /// that memory, caches it and logs in. Failure text comes from an exception message, or from
    /// the return code's string when nothing was thrown. Either way the message is recorded and the
    /// test fails.
    /// </summary>
    public virtual unsafe CW32_ACEInterface* LoginIfNecessary() {
        if (_ace == null) {
            // Starts at -1 rather than success, so a path that never reaches the login call is not
            // treated as a success.
            API_RETURN_CODES returnCode = (API_RETURN_CODES)(-1);
            string reason = "";
            try {
                CW32_ACEInterface* memory = (CW32_ACEInterface*)Module1.@new(4u);
                CW32_ACEInterface* ace;
                bool constructed = false;
                try {
                    if (memory != null) {
                        ace = Module1.ConstructInterface(memory);
                    } else {
                        ace = null;
                    }
                    constructed = true;
                } finally {
                    // If ConstructInterface throws, constructed stays false, so the raw allocation
                    // is released here before the exception reaches the outer catch.
                    if (!constructed) {
                        Module1.delete(memory, 4u);
                    }
                }
                // Cached before logging in, so Logout can still release the interface when the
                // login fails.
                _ace = ace;
                returnCode = Module1.LoginInterface(ace, _userName, _password, _serverName);
            } catch (System.Exception ex) {
                reason = ex.Message;
            } finally {
                if (string.IsNullOrEmpty(reason) && returnCode != API_RETURN_CODES.API_E_NO_ERROR) {
                    // _ace is already set at this point, so this call returns it without logging
                    // in again.
                    reason = new string(Module1.GetReturnCodeString(LoginIfNecessary(), returnCode));
                }
                if (!string.IsNullOrEmpty(reason)) {
                    string userName = new string(_userName);
                    string serverName = new string(_serverName);
                    // The placeholders are numbered out of argument order: the return value is {2}
                    // although it is the third argument.
                    string message = string.Format("Login failed with return value={2}, user name='{0}', server name='{1}', reason='{3}'", userName, serverName, (int)returnCode, reason);
                    Results.Add(message);
                    // Assert.Fail throws, so on a failed login the return below is never reached.
                    Assert.Fail(message);
                }
            }
        }
        return _ace;
    }
    /// <summary>
    /// Logs out, destroys the interface and frees it with the same 4-byte size used for the
    /// allocation. The field is then cleared so the next LoginIfNecessary starts a new session, and
    /// a second call does nothing.
    /// </summary>
    public unsafe void Logout() {
        if (_ace != null) {
            Module1.LogoutInterface(_ace);
            Module1.DestructInterface(_ace);
            Module1.delete(_ace, 4u);
            _ace = null;
        }
    }
    public unsafe string GetLastErrorString() {
        return GetLastErrorString(null);
    }
    /// <summary>
    /// With a null pointer, logs in if needed and reports the shared interface's last return code;
    /// otherwise it reads the code from the given interface only.
    /// </summary>
    public unsafe string GetLastErrorString(CW32_ACEInterface* pACEInterface) {
        if (pACEInterface == null) {
            CW32_ACEInterface* ace = LoginIfNecessary();
            return new string(Module1.GetReturnCodeString(ace, Module1.GetLastReturnCode(ace)));
        }
        return new string(Module1.GetReturnCodeString(pACEInterface, Module1.GetLastReturnCode(pACEInterface)));
    }
    /// <summary>
    /// Writes the collected messages to the TextFiles directory as &lt;test name&gt;.txt, then
    /// clears them, and an empty list writes no file. A write error fails the test, and because
    /// Assert.Fail throws, the list is not cleared in that case.
    /// </summary>
    public void SaveResults() {
        if (Results.Count > 0) {
            string fileName = textFileDirectory + testContextInstance.TestName + ".txt";
            try {
                System.IO.File.WriteAllLines(fileName, Results);
            } catch (System.Exception ex) {
                Assert.Fail(ex.Message);
            }
            Results.Clear();
        }
    }
    /// <summary>
    /// Does nothing on success. Otherwise it records and fails with the quoted statement, the
    /// numeric code and that code's text, which requires a logged-in interface.
    /// </summary>
    public unsafe void FailIfNecessary(API_RETURN_CODES nRetCode, string statement) {
        if (nRetCode != API_RETURN_CODES.API_E_NO_ERROR) {
            string message;
            string reason = new string(Module1.GetReturnCodeString(LoginIfNecessary(), nRetCode));
            message = string.Format("'{0}' Return code={1}, reason='{2}'", statement, (int)nRetCode, reason);
            Results.Add(message);
            Assert.Fail(message);
        }
    }
    public unsafe void FailIfNecessary(API_RETURN_CODES nRetCode) {
        if (nRetCode != API_RETURN_CODES.API_E_NO_ERROR) {
            string message;
            string reason = new string(Module1.GetReturnCodeString(LoginIfNecessary(), nRetCode));
            message = string.Format("Return code={0}, reason='{1}'", (int)nRetCode, reason);
            Results.Add(message);
            Assert.Fail(message);
        }
    }
    /// <summary>
    /// The cast keeps the numeric value, so the message shows the same code number as the native
    /// overload would.
    /// </summary>
    public void FailIfNecessary(API_RETURN_CODES_CS nRetCode, string statement) {
        FailIfNecessary((API_RETURN_CODES)nRetCode, statement);
    }
    public void FailIfNecessary(API_RETURN_CODES_CS nRetCode) {
        FailIfNecessary((API_RETURN_CODES)nRetCode);
    }
    /// <summary>
    /// Copies the native text into a managed string before recording it and failing.
    /// </summary>
    public unsafe void FailWithErrorText(char* pszErrorText) {
        string message = new string(pszErrorText);
        Results.Add(message);
        Assert.Fail(message);
    }
    public void FailWithErrorText(string strErrorText) {
        Results.Add(strErrorText);
        Assert.Fail(strErrorText);
    }
    public unsafe void FreeGuid(char* pszGuid) {
        Module1.FreeMemory(pszGuid);
    }
    /// <summary>
    /// Returns an empty string for success, so callers can append the result to a message
    /// unconditionally. Otherwise the result begins with a comma, for example ", last error
    /// string='...'".
    /// </summary>
    public unsafe string FormatErrorReason(API_RETURN_CODES iErrorCode) {
        if (iErrorCode == API_RETURN_CODES.API_E_NO_ERROR) {
            return "";
        }
        string reason = new string(Module1.GetReturnCodeString(LoginIfNecessary(), iErrorCode));
        return string.Format(", last error string='{0}'", reason);
    }
    /// <summary>
    /// Reads the start of each block as a string and the 4-byte slot after it as a label handle,
    /// comparing both texts ordinally. It then compares the date values at offsets 8 and 532 with
    /// the DateC overload.
    /// </summary>
    protected unsafe void Compare(LockoutInfo* block1, LockoutInfo* block2) {
        string name1 = new string(Module1.GetStringBuffer((AceString*)block1));
        string name2 = new string(Module1.GetStringBuffer((AceString*)block2));
        Assert.IsTrue(string.CompareOrdinal(name1, name2) == 0);
        string label1 = new string(Module1.GetLabelText((AceLabelHandle*)((byte*)block1 + 4)));
        string label2 = new string(Module1.GetLabelText((AceLabelHandle*)((byte*)block2 + 4)));
        Assert.IsTrue(string.CompareOrdinal(label1, label2) == 0);
        Compare((DateC*)((byte*)block1 + 8), (DateC*)((byte*)block2 + 8));
        Compare((DateC*)((byte*)block1 + 532), (DateC*)((byte*)block2 + 532));
    }
    /// <summary>
    /// Compares the three consecutive ints at byte offsets 1024, 1028 and 1032; the bytes before
    /// them are not compared.
    /// </summary>
    protected unsafe void Compare(SpecialDateT* sDate1, SpecialDateT* sDate2) {
        Assert.IsTrue(*(int*)((byte*)sDate1 + 1024) == *(int*)((byte*)sDate2 + 1024));
        Assert.IsTrue(*(int*)((byte*)sDate1 + 1028) == *(int*)((byte*)sDate2 + 1028));
        Assert.IsTrue(*(int*)((byte*)sDate1 + 1032) == *(int*)((byte*)sDate2 + 1032));
    }
    /// <summary>
    /// Compares the three consecutive ints at byte offsets 512, 516 and 520 only.
    /// </summary>
    protected unsafe void Compare(IntervalT* ival1, IntervalT* ival2) {
        Assert.IsTrue(*(int*)((byte*)ival1 + 512) == *(int*)((byte*)ival2 + 512));
        Assert.IsTrue(*(int*)((byte*)ival1 + 516) == *(int*)((byte*)ival2 + 516));
        Assert.IsTrue(*(int*)((byte*)ival1 + 520) == *(int*)((byte*)ival2 + 520));
    }
    protected void Compare(long dt1, long dt2) {
        Assert.IsTrue(dt1 == dt2);
    }
    /// <summary>
    /// Compares the first three ints (12 bytes) of each date; any bytes after them are ignored.
    /// </summary>
    protected unsafe void Compare(DateC* d1, DateC* d2) {
        Assert.IsTrue(*(int*)d1 == *(int*)d2);
        Assert.IsTrue(*(int*)((byte*)d1 + 4) == *(int*)((byte*)d2 + 4));
        Assert.IsTrue(*(int*)((byte*)d1 + 8) == *(int*)((byte*)d2 + 8));
    }
    /// <summary>
    /// Runs after every test: it flushes the recorded messages, then releases the interface so that
    /// each test logs in afresh.
    /// </summary>
    [TestCleanup]
    public void TestCleanup() {
        SaveResults();
        Logout();
    }
    /// <summary>
    /// Runs once before any test. It creates the Photos and TextFiles folders under the deployment
    /// directory if they are missing, and keeps the TextFiles path, ending in a backslash, for
    /// SaveResults.
    /// </summary>
    [AssemblyInitialize]
    public static void AssemblyInitialize(TestContext testContext) {
        string[] folders = new string[] { "Photos", "TextFiles" };
        foreach (string folder in folders) {
            string path = testContext.DeploymentDirectory + "\\" + folder + "\\";
            if (!System.IO.Directory.Exists(path)) {
                Assert.IsTrue(System.IO.Directory.CreateDirectory(path) != null);
            }
            if (folder == "TextFiles") {
                textFileDirectory = path;
            }
        }
    }
}
namespace std {
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct exception_ptr {
        /// <summary>
        /// Copies only when target is non-null; source is passed on without a check.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void CopyFrom(exception_ptr* target, exception_ptr* source) {
            if (target != null) {
                Module1.__ExceptionPtrCopy(target, source);
            }
        }
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Destroy(exception_ptr* target) {
            Module1.__ExceptionPtrDestroy(target);
        }
    }
}
/// <summary>
/// The 4-byte size matches the single int handle that Release reads and passes to ACEDeleteString.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
[System.Runtime.CompilerServices.NativeCppClass]
public struct AceString {
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void Release(AceString* value) {
        Module1.ACEDeleteString(*(int*)value);
    }
}
/// <summary>
/// Released the same way as AceString, by passing its int handle to ACEDeleteString.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct AceStringHandle {
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void Release(AceStringHandle* value) {
        Module1.ACEDeleteString(*(int*)value);
    }
}
/// <summary>
/// Also releases by handing its leading int handle to ACEDeleteString.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct AceStringValue {
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void Release(AceStringValue* value) {
        Module1.ACEDeleteString(*(int*)value);
    }
}
