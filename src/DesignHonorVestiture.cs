// An honor vestiture's table row (no member is used here).
public class DesignHonorVestiture
{
}
