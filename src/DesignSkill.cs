// A skill's table row (no member is used here).
public class DesignSkill
{
}
