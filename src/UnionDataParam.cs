// Server data of one union parameter (no member is used here).
public class UnionDataParam
{
}
