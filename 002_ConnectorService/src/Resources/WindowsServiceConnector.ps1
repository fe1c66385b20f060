# Placeholder for the connector's provisioning script: it gets $requestData (a PowershellRequestData JSON) and $isImmediate.
