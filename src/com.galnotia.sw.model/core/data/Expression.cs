/*
 * Query text and its kind, which the server runs as Dynamic LINQ.
 */
namespace com.galnotia.sw.model.core.data {
    public class Expression {
        public string ExpressionString { get; set; }
        public ExpressionType Type { get; set; }
    }
}
