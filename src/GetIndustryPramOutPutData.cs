// Server data of one industry parameter (no member is used here).
public class GetIndustryPramOutPutData
{
}
