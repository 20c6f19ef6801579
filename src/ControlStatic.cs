using UnityEngine;

/*
    Static class with operations on Control singleton
*/
public static class ControlStatic {
    private static Control _control;
    private static bool isSet = false;
    
    public static bool setControl(Control control) {
        // Only the first call stores a Control; later calls return false and keep the stored
        // instance.
        if(isSet) return false;                 //do not let override
        else isSet = true;
        _control = control;
        return true;
    }

    /*  getInstance:
        This function is the only way that Control Singleton can be accessed.
        Control Singleton is private so it is accessed exclusively through this static class
    */
    public static Control getInstance() {
        // Returns null until setControl has been called.
        if(!isSet) return null;
        return _control;
    }
}
