namespace VELLATEC.HelperClasses
{
    /// <summary>
    /// The two address spaces that MemManager hands out separately: program code and data
    /// (variables).
    /// </summary>
    enum MEMTYPE
    {
        CODE,
        DATA
    }
}
