/*
 * Kinds of query text; GenericString is the one declared here.
 */
namespace com.galnotia.sw.model.core.data {
    public enum ExpressionType {
        GenericString
    }
}
