/*
 * Checks that a date turned into a stored timestamp by Utils.DateToTimestamp comes back from
 * TimestampToDate as the same midnight. It also checks that the following day maps to the
 * following date.
 */
using System;
using SelriTor.DrivingSchool.Core;
using Xunit;

namespace SelriTor.DrivingSchool.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void BookedDateComesBackTheSameDay()
        {
            // examkm1 stores DateTime.Parse("yyyy-MM-dd") as a timestamp; studentdetail shows it back
            DateTime booked = DateTime.Parse("2026-12-24");
            int stamp = Utils.DateToTimestamp(booked);
            Assert.NotEqual(0, stamp);
            Assert.Equal(booked, Utils.TimestampToDate(stamp));
            Assert.Equal(DateTime.Parse("2026-12-25"), Utils.TimestampToDate(Utils.DateToTimestamp(booked.AddDays(1))));
        }
    }
}
