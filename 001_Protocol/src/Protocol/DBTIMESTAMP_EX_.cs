using System;

namespace Protocol
{
    public struct DBTIMESTAMP_EX_
    {
        public short year;
        public ushort month;
        public ushort day;
        public ushort hour;
        public ushort minute;
        public ushort second;
        public uint fraction;

        // The server writes UTC; an unset stamp (year 0) reads as DateTime.MinValue.
        public DateTime CreateNewLocalDateTime() => year == 0 ? DateTime.MinValue
            : new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc).AddTicks(fraction / 100).ToLocalTime();
    }
}
