/*
 * Checks that the generated report classes expose their sections and parameters under the names
 * they stand for, and that each cached report creates the matching report type.
 */
using System.ComponentModel;
using PrintXP.DotMatrix.All;
using PrintXP.DotMatrix.SubReports;
using PrintXP.DotMatrix.Templates.A4.Order;
using PrintXP.DotMatrix.Templates.CM10X20.Order;
using Xunit;

namespace PrintXP.Tests
{
    public class ReportTests
    {
        [Fact]
        public void AccessorsReturnTheLayoutsSectionsAndParametersOfTheirNames()
        {
            var order = new A4_OrderRpt();
            Assert.Equal("ReportHeaderSection2", order.ReportHeaderSection2.Name);
            Assert.Equal("ReportFooterSection10", order.ReportFooterSection10.Name);
            Assert.Equal("Section5", order.Section5.Name);
            Assert.Equal("CustomerCode", order.Parameter_CustomerCode.Name);
            Assert.Equal("CustomerOrderTitle", order.Parameter_CustomerOrderTitle.Name);
            Assert.Equal("addressSection", new DefaultRpt().addressSection.Name);
        }

        [Fact]
        public void CachedReportCreatesItsReportWithTheCachesSite()
        {
            var site = new Container();
            var cached = new CachedItemsRpt();
            // Container.Add gives cached a Site, and CreateReport must hand that same site on to
            // the ItemsRpt it builds.
            site.Add(cached);

            var report = Assert.IsType<ItemsRpt>(cached.CreateReport());
            Assert.Same(cached.Site, report.Site);
            Assert.Equal("PriceDecimal", report.Parameter_PriceDecimal.Name);
            // No site is set up in this check, so only the type of the created report is tested.
            Assert.IsType<A5_OrderRpt>(new CachedA5_OrderRpt().CreateReport());
        }
    }
}
