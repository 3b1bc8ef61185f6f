/*
 * Each method forwards to the SuperproNativeApi call of the same name and returns its status
 * unchanged, and every call gets the one packet buffer this object owns.
 */
using System;

namespace NorneNo
{
    /// <summary>
    /// Holds one API packet and passes it to each SuperproNativeApi call, returning the call's
    /// status (0 for success).
    /// </summary>
    public class Superpro
    {
        public const UInt32 SPRO_APIPACKET_SIZE = 1028;

        /// <summary>
        /// Allocated once per Superpro at SPRO_APIPACKET_SIZE bytes and reused by every call, so
        /// whatever one native call leaves in the buffer is what the next call receives. Two
        /// Superpro objects never share a packet.
        /// </summary>
        private byte[] m_packet = new byte[SPRO_APIPACKET_SIZE];

        public UInt16 RNBOsproFormatPacket(UInt32 packetSize)
        {
            return SuperproNativeApi.RNBOsproFormatPacket(m_packet, packetSize);
        }

        public UInt16 RNBOsproInitialize()
        {
            return SuperproNativeApi.RNBOsproInitialize(m_packet);
        }

        public UInt16 RNBOsproSetContactServer(string serverName)
        {
            return SuperproNativeApi.RNBOsproSetContactServer(m_packet, serverName);
        }

        public UInt16 RNBOsproFindFirstUnit(UInt16 developerID)
        {
            return SuperproNativeApi.RNBOsproFindFirstUnit(m_packet, developerID);
        }

        public UInt16 RNBOsproRead(UInt16 address, ref UInt16 data)
        {
            return SuperproNativeApi.RNBOsproRead(m_packet, address, ref data);
        }

        public UInt16 RNBOsproFindNextUnit()
        {
            return SuperproNativeApi.RNBOsproFindNextUnit(m_packet);
        }

        public UInt16 RNBOsproReleaseLicense(UInt16 address, ref UInt16 numSubLic)
        {
            return SuperproNativeApi.RNBOsproReleaseLicense(m_packet, address, ref numSubLic);
        }
    }
}
