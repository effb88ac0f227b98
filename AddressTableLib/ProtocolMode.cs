/*
 * Integer codes for the protocol modes that AddressTableView.Init switches on.
 */
namespace AddressTableLib
{
    public class ProtocolMode
    {
        public const int CANopen = 0;
        public const int MBSL = 1;
        public const int MBTCP = 2;
        public const int EtherNetIP = 3;
    }
}
