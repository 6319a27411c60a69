/*
 * Gathers the game, input and meta contexts into one object with a lazily created shared instance
 * that the setter can replace. The constructor builds the three contexts, then uses reflection to
 * find each public method marked PostConstructor and invoke it; this is how
 * InitializeEntityIndices runs. That method registers lookups on the game context under the name
 * constants at the bottom, each keyed by a value read from one component.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using System.Reflection;
using System.Linq;

public class Contexts:IContexts {
    static Contexts _sharedInstance;
    public static Contexts sharedInstance {
        get {
            if (_sharedInstance == null) {
                _sharedInstance = new Contexts();
            }

            return _sharedInstance;
        }
        
        set { _sharedInstance = value; }
    }

    public GameContext game { get; set; }
    public InputContext input { get; set; }
    public MetaContext meta { get; set; }

    public IContext[] allContexts {
        get { return new IContext[] { game, input, meta}; }
    }
    
    public Contexts() {
        game = new GameContext();
        input = new InputContext();
        meta = new MetaContext();
        

        // GetMethods lists only public methods, and each match is invoked with null arguments, so
        // a post-constructor must be public and parameterless. It runs after the contexts exist
        // because it uses them.
        var postConstructors = GetType()
            .GetMethods()
            .Where(method => System.Attribute.IsDefined(method, typeof(PostConstructorAttribute)));

        foreach (var postConstructor in postConstructors) {
            postConstructor.Invoke(this, null);
        }
    }

    public void Reset() {
        foreach (var context in allContexts) {
            context.Reset();
        }
    }

    [PostConstructor]
    public void InitializeEntityIndices() {
        // Plain entity indices allow many entities per key. The primary indices below expect one
        // entity per Id and one per TeamCenter faction.
        game.AddEntityIndex(new EntityIndex<GameEntity, uint>(
            DeadTroop, 
            game.GetGroup(GameMatcher.DeadTroop),
            (e, c) => ((DeadTroopComponent)c).OldMasterId));
        game.AddEntityIndex(new EntityIndex<GameEntity, int>(
            Faction, 
            game.GetGroup(GameMatcher.Faction),
            (e, c) => ((FactionComponent)c).value));
        game.AddEntityIndex(new PrimaryEntityIndex<GameEntity, uint>(
            Id, 
            game.GetGroup(GameMatcher.Id),
            (e, c) => ((IdComponent)c).value));
        game.AddEntityIndex(new EntityIndex<GameEntity, uint>(
            MasterId, 
            game.GetGroup(GameMatcher.MasterId),
            (e, c) => ((MasterIdComponent)c).value));
        game.AddEntityIndex(new PrimaryEntityIndex<GameEntity, int>(
            TeamCenter, 
            game.GetGroup(GameMatcher.TeamCenter),
            (e, c) => ((TeamCenterComponent)c).faction));
    }

    public const string DeadTroop = "DeadTroop";
    public const string Faction = "Faction";
    public const string Id = "Id";
    public const string MasterId = "MasterId";
    public const string TeamCenter = "TeamCenter";
}
