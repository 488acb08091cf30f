using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Extension;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Shared;
using Xunit;

namespace FolderExplorer.Tests
{
    public class SharedTests
    {
        public class Row
        {
            public string Name { get; set; }
            public long Size { get; set; }
            public DateTimeOffset Seen { get; set; }
        }

        [Fact]
        public void ImportWithoutSheetNameReadsTheFirstSheet()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            try
            {
                using (var wb = new XLWorkbook())
                {
                    var ws = wb.Worksheets.Add("Files");
                    ws.Cell(1, 1).Value = "Name";
                    ws.Cell(1, 2).Value = "Size";
                    ws.Cell(1, 3).Value = "Seen";
                    ws.Cell(2, 1).Value = "a, b.txt";
                    ws.Cell(2, 2).Value = 42;
                    wb.SaveAs(file);
                }
                var pairs = new List<MemberPair>
                {
                    new MemberPair { Source = "Name", Destination = "Name" },
                    new MemberPair { Source = "Size", Destination = "Size" },
                    new MemberPair { Source = "Seen", Destination = "Seen" },
                };
                // The row's empty date cell leaves its date at the default.
                var rows = new object().ImportFromExcelFile<Row>(file, null, pairs);
                Assert.Equal(("a, b.txt", 42L, default(DateTimeOffset)), (rows.Single().Name, rows.Single().Size, rows.Single().Seen));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void DeserializeByTypeHandsBackWhatWasSerialized()
        {
            var xml = new List<string> { "x", "y" }.Serialize();
            var read = new object().Deserialize(xml, typeof(List<string>));
            Assert.Equal(new[] { "x", "y" }, (List<string>)read);
        }

        [Fact]
        public void TraceLineNamesCallerOnlyWhenFlagIsSet()
        {
            var writer = new StringWriter();
            var listener = new TextWriterTraceListener(writer);
            Trace.Listeners.Add(listener);
            try
            {
                TraceCondition.TraceWriteLineIf(TraceFlags.Common, "scanned");
                TraceCondition.Remove(TraceFlags.Measure);
                TraceCondition.TraceWriteLineIf(TraceFlags.Measure, "hidden");
                listener.Flush();
                Assert.Equal("SharedTests.TraceLineNamesCallerOnlyWhenFlagIsSet scanned" + Environment.NewLine, writer.ToString());
            }
            finally
            {
                TraceCondition.Set(TraceFlags.Measure);
                Trace.Listeners.Remove(listener);
            }
        }
    }
}
