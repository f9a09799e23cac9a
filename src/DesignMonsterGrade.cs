// A monster grade's NGUI colour prefix (Table/MonsterGrade).
public class DesignMonsterGrade
{
	public int _grade;
	public string _nameLabel;
}
