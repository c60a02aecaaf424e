/*
 * Checks ConnectionStringParser's key lookup. It also checks that text from
 * Converter.SerializeAsync, run through Dynamic LINQ over a small in-memory Dox list, selects the
 * same items in the same order as the compiled lambda.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using com.galnotia.sw.client.proxy.standard.data;
using com.galnotia.sw.core.system.linq.expressions.expression;
using com.galnotia.sw.model.local.morpheus;
using Xunit;

namespace com.galnotia.sw.client.proxy.standard.tests {
    public class ConverterTests {

        private static readonly Guid DirectoryId = Guid.NewGuid();
        /// <summary>
        /// Only the first item has a DirectoryId, and the names hold a quote and a backslash to
        /// exercise string escaping.
        /// </summary>
        private static readonly List<Dox> Items = new List<Dox> {
            new Dox { FileName = "a.txt", Size = 5, DirectoryId = DirectoryId },
            new Dox { FileName = "b\"c.txt", Size = 50 },
            new Dox { FileName = "a\\d.txt", Size = 500 }
        };

        [Fact]
        public void GetValue_ReadsKey_MissingKeyOrEmptyGivesEmpty() {
            Assert.Equal("http://127.0.0.1:5080", ConnectionStringParser.GetValue("server=http://127.0.0.1:5080;user=a", "server"));
            Assert.Equal("a", ConnectionStringParser.GetValue("server=http://127.0.0.1:5080;user=a", "user"));
            Assert.Equal(string.Empty, ConnectionStringParser.GetValue("server=http://127.0.0.1:5080;user=a", "password"));
            Assert.Equal(string.Empty, ConnectionStringParser.GetValue(string.Empty, "server"));
        }

        [Fact]
        public void SerializeAsync_WritesLambdaThatDynamicLinqSelectsTheSameItems() {
            long MinSize = 10;
            Dox Local = new Dox { DirectoryId = DirectoryId };

            // Sizes 50 and 500 exceed 10, hence 2.
            AssertSelects(x => x.Size > MinSize, 2);
            AssertSelects(x => x.DirectoryId == Local.DirectoryId, 1);
            AssertSelects(x => x.FileName == "b\"c.txt" || x.FileName == "a\\d.txt", 2);
            // StartsWith("a") matches a.txt and a\d.txt. For a.txt, Size 5 gives 5 * 2 == 10, so
            // the negation drops it and 1 item is left.
            AssertSelects(x => x.FileName.StartsWith("a") && !(x.Size * 2 == 10), 1);
        }

        private static void AssertSelects(System.Linq.Expressions.Expression<Func<Dox, bool>> Expression, int Count) {
            string ExpressionString = Converter.SerializeAsync(Expression).Result;
            List<Dox> Selected = Items.AsQueryable().Where(ExpressionString).ToList();

            Assert.Equal(Count, Selected.Count);
            // Dox does not override equality, so this compares references; it holds because both
            // sides return the very instances in Items.
            Assert.Equal(Items.Where(Expression.Compile()), Selected);
        }
    }
}
