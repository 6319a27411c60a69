/*
 * Systems subclass whose constructors ignore the given name and do nothing.
 */
using Entitas;

public class Feature : Systems {

    public Feature(string name) {
    }

    public Feature() {
    }
}
