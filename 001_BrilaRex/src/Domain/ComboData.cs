/*
 * Plain holder pairing an untyped identifier with a display string.
 */
namespace BrilaRex.Domain
{
    public class ComboData
    {
        public object Id { get; set; }
        public string Value { get; set; }
    }
}
