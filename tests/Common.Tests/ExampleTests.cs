using System;
using System.IO;
using NPOI.XSSF.UserModel;
using Server;
using Xunit;

namespace Common.Tests
{
    public class ExampleTests
    {
        [Fact]
        public void TheExampleRunsAgainstTheStandIn()
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            using (ErpServer server = StandIn.Start())
            {
                Console.SetOut(output);
                try
                {
                    Assert.Equal(0, Example.Program.Main(new[] { server.Url }));
                }
                finally
                {
                    Console.SetOut(console);
                }
            }
            string printed = output.ToString();
            Assert.Contains("Nazioni: 1 Italia", printed);
            Assert.Contains("Avviso LottiCritici (Critico)", printed);
            Assert.Contains("Assistente: A novembre hai venduto", printed);
            // Everything after the marker, trimmed, is taken as the path, so the path has to be
            // the last thing printed.
            string xlsx = printed.Split("Tabelle scritte in ")[1].Trim();
            using (var wb = new XSSFWorkbook(xlsx))
                Assert.Equal("Vendite dal 2026-11-01 al 2026-11-30, per reparto", wb.GetSheetAt(0).GetRow(0).GetCell(0).StringCellValue);
            File.Delete(xlsx);
        }
    }
}
