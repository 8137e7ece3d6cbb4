#!/usr/bin/env bash
# Starts the site, runs the tests against it, stops the site and exits with the tests' status.
cd "$(dirname "$0")"
./start.sh &
site=$!
until curl -sf -o /dev/null http://localhost:8080/SmartDealerViewAndWidgetDetail.aspx; do
  kill -0 $site 2>/dev/null || exit 1
  sleep 2
done
PGPASSWORD=frontend psql -h localhost -U frontend -d odinfeed -q -v ON_ERROR_STOP=1 -f tests/data.sql && dotnet test tests
status=$?
kill $site
wait $site
exit $status
