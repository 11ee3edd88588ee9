/*
 * Stand-in for the billing SDK's native library (libsfunityoffline), written for this project's
 * host from the [DllImport("sfunityoffline")] declarations in src/showFirstCost.cs.
 * It never grants a purchase: pay() does nothing and calls nothing back, isPaid() answers 0
 * (unpaid), and every other entry point does nothing and returns 0.
 */

void onInit(void *context)
{
    (void)context;
}

void onInit_listener(void *context, const char *gameObject, const char *listener)
{
    (void)context; (void)gameObject; (void)listener;
}

void onExit(void *context)
{
    (void)context;
}

void onExitWithUI(void *context, const char *gameObject, const char *runtimeScriptMethod)
{
    (void)context; (void)gameObject; (void)runtimeScriptMethod;
}

void pay(void *context, const char *id, const char *gameObject, const char *runtimeScriptMethod)
{
    (void)context; (void)id; (void)gameObject; (void)runtimeScriptMethod;
}

int isPaid(void *context, const char *id)
{
    (void)context; (void)id;
    return 0;
}

void viewMoreGames(void *context)
{
    (void)context;
}

int isMusicEnabled(void *context)
{
    (void)context;
    return 0;
}

void onPause(void *context)
{
    (void)context;
}

void onResume(void *context)
{
    (void)context;
}

void setPaid(void *context, const char *id)
{
    (void)context; (void)id;
}

void extend(void *context, const char *data, const char *gameObject, const char *listener)
{
    (void)context; (void)data; (void)gameObject; (void)listener;
}
