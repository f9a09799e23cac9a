/// <summary>
/// A friendly player-versus-player battle: Initialize sets its battle type, then passes both
/// players' values to the base Battle setup, and reward calculation is overridden with an empty
/// body.
/// </summary>
public class BattlePvpFriendShip : Battle {
    public BattlePvpFriendShip()
	{
	}


	// 기본 초기화 및 특수 초기화는  여기서 처리한다. 인자 = player1 체력  player 2 체력 
	public override bool Initialize( int player1, string player1Name, int player1HonorPoint, int player1MaxHonorPoint, int player1IndustryPoint, int player1MaxIndustryPoint, int player2=0, string player2Name="", int player2HonorPoint=0, int player2MaxHonorPoint=0, int player2IndustryPoint=0, int player2MaxIndustryPoint=0  , long param1 = 0 , long param2 = 0 , long param3 = 0 , long param4 = 0 )
	{
		// The type is assigned before base.Initialize runs, so it is already in place during base
		// setup.
		_battleType = BattleType.Battle_PVP_FriendShip;

		// Whatever param1 to param4 the caller passes is dropped and zeros go to the base; a base
		// failure returns false.
		if (base.Initialize(player1, player1Name, player1HonorPoint, player1MaxHonorPoint, player1IndustryPoint, player1MaxIndustryPoint, player2, player2Name, player2HonorPoint, player2MaxHonorPoint, player2IndustryPoint, player2MaxIndustryPoint, 0, 0, 0, 0 ) == false)
			return false;

		return true;
	}

	public override void CalcBattleReward( ) {
	}


}
