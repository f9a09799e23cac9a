// A character grade's NGUI colour prefix (Table/CharacterGrade).
public class DesignCharacterGrade
{
	public int _grade;
	public string _nameLabel;
}
