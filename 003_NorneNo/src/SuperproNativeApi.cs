/*
 * Declares the entry points of the native library sx32w.dll so managed code can call them through
 * platform invoke. The class is sealed and has a private constructor, so it only holds static
 * extern methods. Almost every call takes a caller-owned packet byte array as its first argument,
 * which the library keeps its working state in between calls. Calls return a UInt16 status that
 * the Dongle code treats as success when it is 0. Strings are marshalled as ANSI.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace NorneNo
{
    public sealed class SuperproNativeApi
    {
        private SuperproNativeApi()
        {
        }

        /// <summary>
        /// The library writes into the packet array directly, so its length should match
        /// packetSize.
        /// </summary>
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproFormatPacket(byte[] packet, UInt32 packetSize);
        
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproInitialize(byte[] packet);
        
        /// <summary>
        /// In the Dongle flow, this is called once and FindNextUnit is then called with the same
        /// packet until it returns a nonzero status.
        /// </summary>
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproFindFirstUnit(byte[] packet, UInt16 developerID);
        
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproFindNextUnit(byte[] packet);
        
        /// <summary>
        /// data is passed by reference, so the word read comes back in the caller's variable.
        /// </summary>
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproRead(byte[] packet, UInt16 address, ref UInt16 data);
        
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproExtendedRead(byte[] packet, UInt16 address, ref UInt16 data, ref byte accessCode);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproWrite(byte[] packet, UInt16 writePassword, UInt16 address, UInt16 data, byte accessCode);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproOverwrite(byte[] packet, UInt16 writePassword, UInt16 overwritePassword1, UInt16 overwritePassword2, UInt16 address, UInt16 data, byte accessCode);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproDecrement(byte[] packet, UInt16 writePassword, UInt16 address);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproActivate(byte[] packet, UInt16 writePassword, UInt16 activatePassword1, UInt16 activatePassword2, UInt16 address); 
 
        /// <summary>
        /// The caller allocates both arrays. Byte arrays are blittable and pinned during the call,
        /// so bytes the library writes into response are visible afterwards; response32 returns a
        /// 32-bit value by reference.
        /// </summary>
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproQuery(byte[] packet, UInt16 address, byte[] queryData, byte[] response, ref UInt32 response32, UInt16 length);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproGetFullStatus(byte[] packet);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproGetVersion(byte[] packet, ref byte majVerion, ref byte minVersion, ref byte revision, ref byte osDrvrType);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproGetKeyType(byte[] packet, ref int keyFamily, ref int formFactor, ref int memUsed);

        /// <summary>
        /// Takes no packet and returns no status.
        /// </summary>
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static void RNBOsproCleanup();

        /// <summary>
        /// Declared out, so the caller need not initialise hardLimit before the call.
        /// </summary>
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproGetHardLimit(byte[] packet, out UInt16 hardLimit);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproGetSubLicense(byte[] packet, UInt16 address);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproReleaseLicense(byte[] packet, UInt16 address, ref UInt16 numSubLic);

        /// <summary>
        /// The managed string is passed as a null-terminated ANSI copy; the Dongle code requests
        /// "RNBO_STANDALONE" through its wrapper.
        /// </summary>
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproSetContactServer(byte[] packet, [MarshalAs(UnmanagedType.LPStr)] string serverName);

        /// <summary>
        /// The name is written into the caller's buffer, and the caller must decode those bytes
        /// itself.
        /// </summary>
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproGetContactServer(byte[] packet, byte[] serverNameBuffer, UInt32 serverNameBufferSize);

        /// <summary>
        /// Needs no packet; the result array and its count are passed in, and the count comes back
        /// by reference.
        /// </summary>
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproEnumServer(int enumFlag, UInt16 developerID, byte[] nsproServerInfo, ref UInt16 numServerInfo);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproGetKeyInfo(byte[] packet, UInt16 developerID, UInt16 keyIndex, byte[] nsproMonitorInfo);
        
        /// <summary>
        /// Takes developer id, key index and sub-licence address as UInt32, unlike the UInt16
        /// parameters of RNBOsproGetKeyInfo.
        /// </summary>
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproGetKeyInfoEx(byte[] packet, UInt32 developerID, UInt32 keyIndex, UInt32 subLicAddress, byte[] nsproMonitorInfoEx, UInt32 size);
        
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproSetProtocol(byte[] packet, int protocol);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproSetHeartBeat(byte[] packet, int heartBeatValue);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproSetSharedLicense(byte[] packet, UInt16 shareMainLic, UInt16 shareSubLic);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproCheckTerminalService(byte[] packet, int termserv);

        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproSetDeveloperCode(byte[] packet, byte[] devCode, UInt32 size);

        /// <summary>
        /// The file name is marshalled as an ANSI string, like the server name above.
        /// </summary>
        [DllImport("sx32w.dll", CharSet = CharSet.Ansi)]
        public extern static UInt16 RNBOsproSetConfigFile(byte[] packet, [MarshalAs(UnmanagedType.LPStr)] string cfgFileName);

    }
}
