/*
 * Binds the star icon, stat fields and star bar of a hero card once in the constructor. SetData
 * then writes the star text and colour, formatted stats and the star-bar page.
 */
using UnityEngine;
using FairyGUI;
public class HeroCardMediator : NTUIMediatorBase
{
	private GComponent starsBar;
	private GComponent starIcon;
	private GTextField hpTf;
	private GTextField attackTf;
	public HeroCardMediator(GComponent res) : base(res)
	{
		starIcon = _mainView.GetChild("hero1Star").asCom;
		hpTf = _mainView.GetChild("hpTf").asTextField;
		attackTf = _mainView.GetChild("attackTf").asTextField;
		starsBar = _mainView.GetChild("starsBar1").asCom;
	}
	public void SetData(byte star, int attack, int hp)
	{
		var config = ConfigService.getInstance();
		GTextField tf = starIcon.GetChild("title").asTextField;
		tf.text = config.GetStarString(star);
		tf.color = config.GetStarColor(star);
		
		hpTf.text = BigNumberFormat.format(hp);
		attackTf.text = BigNumberFormat.format(attack);
		
		// The star count is the controller page index, so star 3 selects page 3 and the bar needs
		// a page for every star value.
		starsBar.GetController("star").SetSelectedIndex(star);
	}
}
