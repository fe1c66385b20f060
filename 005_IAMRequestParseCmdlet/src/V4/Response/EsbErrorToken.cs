/*
 * One error entry: class and field involved, a message, a length constraint and the value
 * concerned.
 */
namespace IAMRequestParseCmdlet.V4.Response
{
    public class EsbErrorToken
    {
        public string className { get; set; }
        public string fieldName { get; set; }
        public string message { get; set; }
        public int lengthConstraint { get; set; }
        public string value { get; set; }
    }
}
