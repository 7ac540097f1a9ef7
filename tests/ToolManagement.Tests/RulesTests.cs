/*
 * Checks the model helpers: Julian date conversion, amounts in hundredths with zero read as no
 * value, out-of-service reasons round-tripped through their string form, category lookup and
 * paths, and tool text filtering.
 */
using System;
using System.Collections.Generic;
using ToolManagement.Models;
using Xunit;

namespace ToolManagement.Tests
{
    public class RulesTests
    {
        [Fact]
        public void JulianDatesAreTheErpsCyyddd()
        {
            // The number is a century digit (0 for the 1900s, 1 for the 2000s), a two-digit year
            // and the day of the year, so 1, 26 and 347 give 126347. Zero converts to no date, and
            // no date converts to zero.
            Assert.Equal(126347, new DateTime(2026, 12, 13).ToJulian());
            Assert.Equal(99365, new DateTime(1999, 12, 31).ToJulian());
            Assert.Equal(new DateTime(2024, 12, 31), 124366L.ToJulianDate());
            Assert.Null(0L.ToJulianDate());
            Assert.Equal(0, ((DateTime?)null).ToJulian());
        }

        [Fact]
        public void AmountsAreHeldInHundredthsAndZeroMeansNone()
        {
            Assert.Equal("$1,234.05", 123405L.ToMellavioCurrency());
            Assert.Null(0L.NullableValue());
            Assert.Equal(OutOfServiceStatus.None, new Tool { OutOfServiceReason = OutOfServiceStatus.None.ToMellavioString() }.GetOutOfServiceReason());
            Assert.Equal(OutOfServiceStatus.Stolen, new Tool { OutOfServiceReason = OutOfServiceStatus.Stolen.ToMellavioString() }.GetOutOfServiceReason());
        }

        [Fact]
        public void CategoriesAreFoundAmongChildrenAndNamedByTheirPath()
        {
            var levels = new Category { CategoryID = 5, Name = "Levels" };
            var measuring = new Category { CategoryID = 4, Name = "Measuring", Children = new List<Category> { levels } };
            // Parent is set by hand because GetPath climbs the parent links, putting the root name
            // first. The lookup must find ID 5 even though it is only a child of Measuring.
            levels.Parent = measuring;
            var categories = new List<Category> { new Category { CategoryID = 1, Name = "Power Tools" }, measuring };
            Assert.Same(levels, categories.FindByCategoryID(5));
            Assert.Null(categories.FindByCategoryID(9));
            Assert.Equal("Measuring / Levels", levels.GetPath());
        }

        [Fact]
        public void ABlankFilterMatchesAllAndOtherwiseAnyShownField()
        {
            var tool = new Tool { ToolId = "100001", Description = "Hammer drill" };
            // A blank filter matches, and matching ignores case, so DRILL finds the description
            // Hammer drill.
            Assert.True(tool.Contains(" "));
            Assert.True(tool.Contains("DRILL"));
            Assert.False(tool.Contains("saw"));
        }
    }
}
