namespace Welvirix.Doc
{
    /// <summary>
    /// Kind of a procedure test point: a setpoint to apply or a message to show.
    /// </summary>
    public enum E_DOC_TEST_POINT_TYPE
    {
        TEST_POINT = 0,
        MESSAGE
    }
}
