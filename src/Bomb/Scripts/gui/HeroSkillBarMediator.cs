/*
 * Fills one skill row of a hero panel. The constructor wires the row's button to the caller's
 * click handler, and SetSkillCsv sets the icon, name and description from the skill row. When the
 * given star count meets the skill's RequireStar, the button reads unlocked and its bubble hides.
 * Otherwise it shows the required stars, and the bubble appears once lv reaches the requireLv of
 * the hero wizard entry for that star count.
 */
using FairyGUI;
using Bomb.Scripts.configs;

namespace Bomb.Scripts.gui
{
    public class HeroSkillBarMediator : NTUIMediatorBase
    {
        GObject bubble;
        GTextField starTf;
        GTextField nameTf;
        GTextField descTf;
        GLoader skillIcon;
        GButton btn;

        public HeroSkillBarMediator(GComponent res, EventCallback0 OnClickSkill) : base(res)
        {
            btn = _mainView.GetChild("btn").asButton;
            bubble = btn.GetChild("bubble");
            starTf = btn.GetChild("title").asTextField;
            nameTf = _mainView.GetChild("nameTf").asTextField;
            descTf = _mainView.GetChild("descTf").asTextField;
            skillIcon = _mainView.GetChild("skillIcon").asLoader;
            btn.onClick.Set(OnClickSkill);
        }

        public void SetSkillCsv(SkillConfig skillConfig, NTCsvSkill skill, byte star, int lv)
        {
            skillIcon.url = "ui://icons/skill" + skill.skillId;
            descTf.text = skill.escSkill;
            nameTf.text = skill.nameSkill;
            if (star >= skillConfig.RequireStar)
            {
                starTf.text = "已解锁";
                bubble.visible = false;
            }
            else
            {
                var configService = ConfigService.getInstance();
                starTf.text = configService.GetStarString(skillConfig.RequireStar) + "解锁";

                var heroWizardVO = configService.GetHeroWizardByStar(skillConfig.RequireStar);
                bubble.visible = lv >= heroWizardVO.requireLv;
            }

        }
    }
}
