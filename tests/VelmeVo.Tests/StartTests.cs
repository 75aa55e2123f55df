/*
 * Runs Program.Main with an unknown form name, capturing console output, checks that it returns 1
 * and prints the known form names, then restores an auto-flushing standard output.
 */
using System;
using System.IO;
using Xunit;

namespace VelmeVo.Tests
{
    public class StartTests
    {
        [Fact]
        public void OnbekendSchermGeeftDeNamenEnCode1()
        {
            StringWriter uitvoer = new StringWriter();
            Console.SetOut(uitvoer);
            try
            {
                Assert.Equal(1, Program.Main(new[] { "FrmOnbekend" }));
            }
            finally
            {
                Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            }
            Assert.Contains("frmAVTConversieContactManager", uitvoer.ToString());
        }
    }
}
