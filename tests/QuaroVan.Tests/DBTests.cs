using System;
using QuaroVan.DAL;
using Xunit;

namespace QuaroVan.Tests
{
    public class DBTests
    {
        [Fact]
        public void CheckConnectTellsWhetherTheDataSourceAnswers()
        {
            StandIn.Database("");
            Assert.True(new DB().checkConnect());

            System.IO.File.WriteAllText(Environment.GetEnvironmentVariable("ODBCINI"), "[Sollatia_Votacoes]\nDriver=SQLite3\nDatabase=/nonexistent/x.db\n");
            Assert.False(new DB().checkConnect());
        }
    }
}
