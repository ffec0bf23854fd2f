public class Trap : ModelPiece
{
    public bool hidden;

    public void RevealTrap()
    {
        hidden = false;
    }

    /// <summary>
    /// The trap shows itself and the hero takes one wound.
    /// </summary>
    public void TrapHero(Hero hero)
    {
        RevealTrap();
        gc.overlayMenu.DrawPrompt(hero.modelName + " springs a trap and takes 1 wound!");
        gc.overlayMenu.AddGameLogText(hero.modelName + " springs a trap and takes 1 wound!");
        gc.ProcessCombatEffect(hero.AddWounds(1), hero);
    }
}
